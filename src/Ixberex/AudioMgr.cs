/*
 * Plays named clips from a ResLoader created on first use. Each clip plays on its own AudioSource
 * added to this object and is tracked by an increasing ID. The music and sound switches live in
 * PlayerPrefs and default to on; changing either one re-mutes every playing unit of that kind, and
 * muted units keep playing. Update ends non-looping units once their clip length has passed in
 * unscaled time, stopping each one before calling its end callback. Looping units play until Stop
 * is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 音频管理：按名字播放音效和背景音乐，每次播放返回一个 ID；音乐和音效的开关保存在 PlayerPrefs
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string KEY_MUSIC_ENABLE = "MusicEnable";
        private const string KEY_SOUND_ENABLE = "SoundEnable";

        /// <summary>
        /// One playing clip: its source, whether the music or the sound switch governs it, the
        /// unscaled time it should end, and its optional end callback.
        /// </summary>
        private class AudioUnit
        {
            public AudioSource source;
            public bool isMusic;
            public float endTime;
            public Action<int> onEnd;
        }

        private readonly Dictionary<int, AudioUnit> m_Units = new Dictionary<int, AudioUnit>();
        /// <summary>
        /// IDs start at 1 and only grow, so -1 never collides with a real ID and a stopped ID is
        /// never reused.
        /// </summary>
        private int m_NextId = 1;
        private ResLoader m_Loader;

        public bool isMusicEnable
        {
            // A missing key reads as 1, so both switches start on.
            get { return PlayerPrefs.GetInt(KEY_MUSIC_ENABLE, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(KEY_MUSIC_ENABLE, value ? 1 : 0);
                RefreshMute();
            }
        }

        public bool isSoundEnable
        {
            get { return PlayerPrefs.GetInt(KEY_SOUND_ENABLE, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(KEY_SOUND_ENABLE, value ? 1 : 0);
                RefreshMute();
            }
        }

        /// <summary>
        /// Plays a sound; onEnd gets its ID when a sound that does not loop ends. A switched-off
        /// sound still plays muted, so its end comes as usual. -1 when the clip is missing.
        /// </summary>
        public int PlaySound(string name, bool loop = false, Action<int> onEnd = null)
        {
            return Play(name, loop, onEnd, false);
        }

        public void PlaySoundShoot(string name)
        {
            Play(name, false, null, false);
        }

        public int PlayBg(string name, bool loop)
        {
            return Play(name, loop, null, true);
        }

        public void Stop(int id)
        {
            AudioUnit unit;
            if (m_Units.TryGetValue(id, out unit))
            {
                // Unknown or already stopped IDs, including -1, are ignored. The AudioSource
                // component is destroyed rather than reused.
                m_Units.Remove(id);
                unit.source.Stop();
                Destroy(unit.source);
            }
        }

        private int Play(string name, bool loop, Action<int> onEnd, bool isMusic)
        {
            if (m_Loader == null)
            {
                // The loader is created on the first play and kept for the manager's whole life.
                m_Loader = ResLoader.Allocate("AudioMgr");
            }
            AudioClip clip = m_Loader.LoadSync(name) as AudioClip;
            if (clip == null)
            {
                Log.w("Audio clip not found: " + name);
                return -1;
            }
            AudioUnit unit = new AudioUnit();
            unit.source = gameObject.AddComponent<AudioSource>();
            unit.source.clip = clip;
            unit.source.loop = loop;
            // A switched-off clip is muted rather than skipped, so its ID and end callback behave
            // exactly as when the switch is on.
            unit.source.mute = isMusic ? !isMusicEnable : !isSoundEnable;
            unit.isMusic = isMusic;
            // Example: a 1.5 s clip started at unscaled time 10 ends at 11.5. Unscaled time keeps
            // running even while the game's time scale is zero.
            unit.endTime = Time.unscaledTime + clip.length;
            unit.onEnd = onEnd;
            unit.source.Play();
            int id = m_NextId++;
            m_Units.Add(id, unit);
            return id;
        }

        private void RefreshMute()
        {
            foreach (AudioUnit unit in m_Units.Values)
            {
                unit.source.mute = unit.isMusic ? !isMusicEnable : !isSoundEnable;
            }
        }

        private void Update()
        {
            // The loop iterates a snapshot because Stop removes entries and an end callback may
            // start or stop other sounds.
            foreach (KeyValuePair<int, AudioUnit> pair in new List<KeyValuePair<int, AudioUnit>>(m_Units))
            {
                AudioUnit unit = pair.Value;
                if (unit.source.loop || Time.unscaledTime < unit.endTime)
                {
                    continue;
                }
                // The unit is stopped first, so its ID is no longer tracked when the callback
                // runs.
                Stop(pair.Key);
                if (unit.onEnd != null)
                {
                    unit.onEnd(pair.Key);
                }
            }
        }
    }
}
