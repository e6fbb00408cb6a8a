// Stand-in for UnityEngine.AudioSource: nothing is heard.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
