namespace SydaTia.Game
{
    /// <summary>
    /// 引导表中代码直接引用的引导
    /// </summary>
    public enum GuideID
    {
        MonsterCheck = 6,
    }
}
