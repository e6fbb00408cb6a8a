namespace Ixberex
{
    /// <summary>
    /// 面板打开/关闭日志的类型，由 IPanelEventLogger 的实现者解释
    /// </summary>
    public enum PanelEventLogType
    {
    }
}
