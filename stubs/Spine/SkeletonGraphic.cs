// Stand-in for Spine's runtime (Spine, Spine.Unity): a skeleton graphic with an animation state
// that records the animation set on each track. No skeleton is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Spine
{
    public class EventData
    {
        public string name;
    }

    public class Event
    {
        public EventData data;
    }

    public class TrackEntry
    {
        public string animationName;
        public bool loop;

        public event Action<TrackEntry, Event> Event;
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.animationName = animationName;
            entry.loop = loop;
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return m_Tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public bool startingLoop;

        private readonly AnimationState m_AnimationState = new AnimationState();

        public AnimationState AnimationState
        {
            get { return m_AnimationState; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
    }
}
