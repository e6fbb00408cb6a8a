// Stand-in for UnityEngine.AudioSource: nothing is heard; it records the clips it plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        /// <summary>Stand-in only: the name of every clip played, in order.</summary>
        public static readonly List<string> playedClips = new List<string>();

        public AudioClip clip;
        public bool loop;
        public bool mute;

        public void Play()
        {
            if (clip != null)
            {
                playedClips.Add(clip.name);
            }
        }

        public void Stop()
        {
        }
    }
}
