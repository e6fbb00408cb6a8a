// Stand-ins for Unity's animation components: they keep the state the game sets; nothing moves.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }

        public void Play(string stateName)
        {
        }

        public void StopPlayback()
        {
        }
    }

    public class Animation : Behaviour
    {
    }
}
