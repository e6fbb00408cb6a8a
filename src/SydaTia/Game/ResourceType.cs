namespace SydaTia.Game
{
    /// <summary>
    /// 奖励的来源
    /// </summary>
    public enum ResourceType
    {
        WheelReward,
    }
}
