using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 按钮音效
    /// </summary>
    public static class SoundButton
    {
        /// <summary>
        /// The click sound that buttons play unless they name another.
        /// </summary>
        public static string defaultClickSound
        {
            get { return TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK); }
        }
    }
}
