using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 可放回对象池的物体：放回缓存时调用 OnReset2Cache 重置状态
    /// </summary>
    public class PoolObjectComponent : MonoBehaviour
    {
        public virtual void OnReset2Cache()
        {
        }
    }
}
