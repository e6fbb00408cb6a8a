/*
 * Exposes one read-only integer Value; implementers define what it measures.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 线性数据节点，比如translate，color等
    /// </summary>
    public interface IData
    {
        int Value { get; }
    }
}
