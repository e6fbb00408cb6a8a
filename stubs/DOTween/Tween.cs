// Stand-in for DOTween (DG.Tweening): tweens advance on the frames that EngineLoop runs, by
// Time.deltaTime, and complete (OnComplete runs). Tweens, sequences, loops, relative values and
// kill by target; the eases are computed for real.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three of DOTween's eases exist in this stub.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutCirc,
    }

    /// <summary>
    /// Only FastBeyond360 exists here, while DOTween also has Fast, WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        FastBeyond360,
    }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Duration;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal int m_CompletedLoops;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_IsRelative;
        internal bool m_Started;
        internal bool m_Killed;
        internal bool m_Nested;
        internal TweenCallback m_OnComplete;

        internal abstract void Begin();

        internal abstract void Apply(float elapsed);

        internal float Eased(float elapsed)
        {
            float t = m_Duration <= 0f ? 1f : Mathf.Clamp01(elapsed / m_Duration);
            switch (m_Ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutCirc:
                    return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        /// <summary>Moves the tween on by dt; true once it has finished every loop.</summary>
        internal bool Advance(float dt)
        {
            if (!m_Started)
            {
                m_Started = true;
                Begin();
            }
            m_Elapsed += dt;
            while (m_Elapsed >= m_Duration)
            {
                Apply(m_Duration);
                m_CompletedLoops++;
                if (m_Loops >= 0 && m_CompletedLoops >= m_Loops)
                {
                    return true;
                }
                m_Elapsed = m_Duration <= 0f ? 0f : m_Elapsed - m_Duration;
                if (m_Duration <= 0f)
                {
                    return false;
                }
                Restart();
            }
            Apply(m_Elapsed);
            return false;
        }

        internal virtual void Restart()
        {
        }

        internal bool TargetGone
        {
            get
            {
                UnityEngine.Object o = m_Target as UnityEngine.Object;
                return m_Target is UnityEngine.Object && !o;
            }
        }

        public void Kill(bool complete = false)
        {
            if (m_Killed)
            {
                return;
            }
            if (complete)
            {
                if (!m_Started)
                {
                    m_Started = true;
                    Begin();
                }
                Apply(m_Duration);
                m_Killed = true;
                if (m_OnComplete != null)
                {
                    m_OnComplete();
                }
            }
            m_Killed = true;
        }
    }

    public class Tweener : Tween
    {
        internal Action<Tweener> m_Begin;
        internal Action<float> m_Apply;

        internal override void Begin()
        {
            if (m_Begin != null)
            {
                m_Begin(this);
            }
        }

        internal override void Apply(float elapsed)
        {
            m_Apply(Eased(elapsed));
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_Children = new List<KeyValuePair<float, Tween>>();
        private readonly List<KeyValuePair<float, TweenCallback>> m_Callbacks = new List<KeyValuePair<float, TweenCallback>>();
        private float m_LastApplied = -1f;

        internal Sequence()
        {
            m_Ease = Ease.Linear;
        }

        private float End
        {
            get
            {
                float end = 0f;
                foreach (KeyValuePair<float, Tween> child in m_Children)
                {
                    end = Math.Max(end, child.Key + child.Value.m_Duration);
                }
                foreach (KeyValuePair<float, TweenCallback> callback in m_Callbacks)
                {
                    end = Math.Max(end, callback.Key);
                }
                return end;
            }
        }

        public Sequence Append(Tween t)
        {
            return Insert(End, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.m_Nested = true;
            m_Children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            m_Duration = End;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            m_Duration = End + interval;
            m_Callbacks.Add(new KeyValuePair<float, TweenCallback>(m_Duration, null));
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            m_Callbacks.Add(new KeyValuePair<float, TweenCallback>(End, callback));
            m_Duration = End;
            return this;
        }

        internal override void Begin()
        {
        }

        internal override void Restart()
        {
            foreach (KeyValuePair<float, Tween> child in m_Children)
            {
                child.Value.m_Started = false;
            }
            m_LastApplied = -1f;
        }

        /// <summary>
        /// A sequence passes its raw elapsed time to its children and callbacks, so SetEase on a
        /// Sequence has no effect in this stub, while DOTween eases the whole sequence timeline.
        /// </summary>
        internal override void Apply(float elapsed)
        {
            foreach (KeyValuePair<float, Tween> child in m_Children)
            {
                Tween t = child.Value;
                if (elapsed < child.Key || t.m_Killed || t.TargetGone)
                {
                    continue;
                }
                if (!t.m_Started)
                {
                    t.m_Started = true;
                    t.Begin();
                }
                // A child plays only one loop inside a sequence here, since its time is capped at
                // its own duration, while DOTween counts a nested tween's loops in the sequence.
                t.Apply(Math.Min(elapsed - child.Key, t.m_Duration));
            }
            foreach (KeyValuePair<float, TweenCallback> callback in m_Callbacks)
            {
                if (callback.Value != null && callback.Key > m_LastApplied && callback.Key <= elapsed)
                {
                    callback.Value();
                }
            }
            m_LastApplied = elapsed;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            s_Tweens.Add(t);
            EngineLoop.AddFrameHook(Update);
            return t;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static int Kill(object target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Killed && ReferenceEquals(t.m_Target, target))
                {
                    t.Kill(complete);
                    killed++;
                }
            }
            return killed;
        }

        private static void Update()
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_Nested || t.TargetGone)
                {
                    s_Tweens.Remove(t);
                    continue;
                }
                if (t.Advance(Time.deltaTime))
                {
                    s_Tweens.Remove(t);
                    t.m_Killed = true;
                    if (t.m_OnComplete != null)
                    {
                        t.m_OnComplete();
                    }
                }
            }
        }

        internal static Tweener To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Tweener t = new Tweener();
            t.m_Target = target;
            t.m_Duration = duration;
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            t.m_Begin = tw =>
            {
                start = getter();
                end = tw.m_IsRelative ? start + endValue : endValue;
            };
            t.m_Apply = p => setter(start + (end - start) * p);
            return Add(t);
        }

        internal static Tweener To(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener t = new Tweener();
            t.m_Target = target;
            t.m_Duration = duration;
            float start = 0f;
            float end = endValue;
            t.m_Begin = tw =>
            {
                start = getter();
                end = tw.m_IsRelative ? start + endValue : endValue;
            };
            t.m_Apply = p => setter(Mathf.LerpUnclamped(start, end, p));
            return Add(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.m_IsRelative = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }
}
