/*
 * Keeps the background music and the wave loop playing at most once each, using a stored audio id
 * in which -1 means nothing is playing.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 背景音乐和海浪声
    /// </summary>
    public class MusicMgr : TSingleton<MusicMgr>
    {
        private int m_BgMusicId = -1;
        private int m_WaveSoundId = -1;

        public void PlayBgMusic()
        {
            // Calling again while the music plays does nothing, so no second copy starts.
            if (m_BgMusicId < 0)
            {
                m_BgMusicId = TMonoSingleton<AudioMgr>.S.PlayBg(TDConstTable.QueryString(ConstType.MUSIC_BG), true);
            }
        }

        public void StopBgMusic()
        {
            TMonoSingleton<AudioMgr>.S.Stop(m_BgMusicId);
            // Clearing the id lets the next PlayBgMusic start a fresh loop.
            m_BgMusicId = -1;
        }

        /// <summary>
        /// A paused music starts again from its beginning on resume.
        /// </summary>
        public void PauseBgMusic()
        {
            StopBgMusic();
        }

        public void ResumeBgMusic()
        {
            PlayBgMusic();
        }

        public void StartPlayWaveSound()
        {
            // The same -1 check keeps the wave loop from starting twice.
            if (m_WaveSoundId < 0)
            {
                m_WaveSoundId = TMonoSingleton<AudioMgr>.S.PlayBg(TDConstTable.QueryString(ConstType.SOUND_WAVE), true);
            }
        }
    }
}
