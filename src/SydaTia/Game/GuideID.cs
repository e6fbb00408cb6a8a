namespace SydaTia.Game
{
    /// <summary>
    /// 引导表中代码直接引用的引导
    /// </summary>
    public enum GuideID
    {
        /// <summary>
        /// The TP guide: once shown, it records TPGuideShowed.
        /// </summary>
        TalentTP = 4,
        MonsterCheck = 6,
    }
}
