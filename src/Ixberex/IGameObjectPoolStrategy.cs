/*
 * Hooks for preparing a pool's container GameObject and for each object allocated or recycled.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// GameObject 池子的相关处理
    /// </summary>
    public interface IGameObjectPoolStrategy
    {
        void ProcessContainer(GameObject container);

        void OnAllocate(GameObject result);
        void OnRecycle(GameObject result);
    }
}
