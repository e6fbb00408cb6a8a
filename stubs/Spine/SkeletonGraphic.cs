// Stand-in for Spine's runtime (Spine, Spine.Unity): no skeleton is drawn. A skeleton graphic's
// animation state plays the animation set on each track in time with the frames, while the
// graphic is active and enabled: each animation lasts one second, raises the events that the
// skeleton data (Resources/SpineEvents.txt: animation, event, time) gives it at their times, and
// Complete at its end (each loop, for a looping one).
using System;
using System.Collections.Generic;
using UnityEngine;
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
        internal const float DURATION = 1f;

        internal string m_Animation;
        internal bool m_Loop;
        internal float m_Time;

        public event Action<TrackEntry, Event> Event;
        public event Action<TrackEntry> Complete;

        /// <summary>Moves the entry on; false once a one-shot animation has ended.</summary>
        internal bool Advance(float dt)
        {
            float before = m_Time;
            m_Time += dt;
            foreach (KeyValuePair<string, float> e in SkeletonData.EventsOf(m_Animation))
            {
                if (before < e.Value && m_Time >= e.Value && Event != null)
                {
                    Event e2 = new Event();
                    e2.data = new EventData();
                    e2.data.name = e.Key;
                    Event(this, e2);
                }
            }
            if (m_Time < DURATION)
            {
                return true;
            }
            if (Complete != null)
            {
                Complete(this);
            }
            m_Time -= DURATION;
            return m_Loop;
        }
    }

    internal static class SkeletonData
    {
        private static List<string[]> s_Events;

        internal static IEnumerable<KeyValuePair<string, float>> EventsOf(string animation)
        {
            if (s_Events == null)
            {
                s_Events = new List<string[]>();
                TextAsset file = Resources.Load<TextAsset>("SpineEvents");
                foreach (string line in file == null ? new string[0] : file.text.Split('\n'))
                {
                    string[] cells = line.Trim().Split('\t');
                    if (cells.Length == 3)
                    {
                        s_Events.Add(cells);
                    }
                }
            }
            foreach (string[] cells in s_Events)
            {
                float time;
                if (cells[0] == animation && float.TryParse(cells[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out time))
                {
                    yield return new KeyValuePair<string, float>(cells[1], time);
                }
            }
        }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any animation name is accepted here, while Spine throws an ArgumentException when the
        /// skeleton data has no animation of that name.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.m_Animation = animationName;
            entry.m_Loop = loop;
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        internal void Update(float dt)
        {
            foreach (KeyValuePair<int, TrackEntry> track in new List<KeyValuePair<int, TrackEntry>>(m_Tracks))
            {
                if (!track.Value.Advance(dt) && m_Tracks[track.Key] == track.Value)
                {
                    m_Tracks.Remove(track.Key);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        private static readonly List<SkeletonGraphic> s_Graphics = new List<SkeletonGraphic>();

        /// <summary>
        /// This field is never read here. In Spine it makes the starting animation loop, and this
        /// stub has no starting animation.
        /// </summary>
        public bool startingLoop;

        private readonly AnimationState m_AnimationState = new AnimationState();

        public AnimationState AnimationState
        {
            get
            {
                if (!s_Graphics.Contains(this))
                {
                    s_Graphics.Add(this);
                }
                EngineLoop.AddFrameHook(UpdateAll);
                return m_AnimationState;
            }
        }

        private static void UpdateAll()
        {
            foreach (SkeletonGraphic graphic in s_Graphics.ToArray())
            {
                if (graphic == null)
                {
                    s_Graphics.Remove(graphic);
                }
                else if (graphic.isActiveAndEnabled)
                {
                    graphic.m_AnimationState.Update(Time.deltaTime);
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
    }
}
