namespace Ixberex
{
    /// <summary>
    /// 引擎层事件ID；从 10000 开始，与游戏的 EventID 共用一个事件系统而不冲突
    /// </summary>
    public enum EngineEventID
    {
        OnApplicationPauseChange = 10000,
        OnAfterApplicationPauseChange,
        OnPanelUpdate,
        OnAchievementComplate,
    }
}
