using System;

namespace Ixberex
{
    /// <summary>
    /// SDK适配器配置：adapterClassName 是适配器的完整类名，AdsMgr 按它找到适配器
    /// </summary>
    [Serializable]
    public class SDKAdapterConfig
    {
        /// <summary>
        /// 多个广告适配器都初始化成功时，用分数最高的
        /// </summary>
        public int priority;

        public virtual string adapterClassName
        {
            get { return string.Empty; }
        }
    }
}
