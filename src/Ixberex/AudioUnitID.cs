namespace Ixberex
{
    /// <summary>
    /// 正在播放的长音频的 ID，由播放者记下以便停止
    /// </summary>
    public static class AudioUnitID
    {
        public static int MUSIC_MONSTERBATTLE = -1;
    }
}
