/*
 * Contract for SDK adapters: initialize from the SDK config, and give a score that ranks the
 * adapter against others.
 */
namespace Ixberex
{
    /// <summary>
    /// SDK适配器：按配置初始化，多个适配器时按优先级分高低
    /// </summary>
    public interface ISDKAdapter
    {
        int GetPriorityScore();

        bool InitWithConfig(SDKConfig config, SDKAdapterConfig adapterConfig);
    }
}
