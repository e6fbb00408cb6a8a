// Stand-in for Unity's coroutines: yield return null, WaitForSeconds, WaitForEndOfFrame, another
// Coroutine, or a nested IEnumerator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs coroutines by hand: Start steps a routine at once to its first yield, stacking nested
    /// IEnumerators, and Tick, in a frame pass or an end-of-frame pass, resumes each whose wait is
    /// over, ending one whose owner is gone or that throws.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_YieldFrame;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Active = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Stack.Push(routine);
            owner.m_Coroutines.Add(c);
            s_Active.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)current);
                    continue;
                }
                c.m_Wait = current;
                c.m_YieldFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    c.m_ResumeAt = Time.time + wait.m_Seconds;
                }
                return;
            }
        }

        private static bool IsReady(Coroutine c, bool endOfFrame)
        {
            object wait = c.m_Wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= c.m_ResumeAt - 1e-4f;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).m_Done;
            }
            // Any other yielded value resumes on a later frame, so an AsyncOperation is not waited
            // for here, unlike Unity, which resumes only once it is done.
            return c.m_YieldFrame < Time.frameCount;
        }

        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (!Object.IsAlive(c.m_Owner))
                {
                    Finish(c);
                    continue;
                }
                if (IsReady(c, endOfFrame))
                {
                    c.m_Wait = null;
                    Step(c);
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Active.Remove(c);
            c.m_Owner.m_Coroutines.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in owner.m_Coroutines.ToArray())
            {
                if (c.m_MethodName == methodName)
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in owner.m_Coroutines.ToArray())
            {
                Finish(c);
            }
        }

        internal static void Clear()
        {
            s_Active.Clear();
        }
    }
}
