/*
 * Stores the adapter config passed to InitWithConfig and reports a priority from it. Subclasses
 * override DoAdapterInit to do their own setup, and InitWithConfig returns that result.
 */
using UnityEngine;

namespace Ixberex
{
    public class AbstractSDKAdapter : ISDKAdapter
    {
        protected SDKAdapterConfig m_AdapterConfig;
        
        public int GetPriorityScore()
        {
            // Before InitWithConfig has run, the config is null, so the priority score is 0.
            if (m_AdapterConfig == null)
            {
                return 0;
            }
            return m_AdapterConfig.priority;
        }
        
        public bool InitWithConfig(SDKConfig config, SDKAdapterConfig adapterConfig)
        {
            m_AdapterConfig = adapterConfig;
            return DoAdapterInit(config, adapterConfig);
        }

        protected virtual bool DoAdapterInit(SDKConfig config, SDKAdapterConfig adapterConfig)
        {
            return true;
        }
    }
}
