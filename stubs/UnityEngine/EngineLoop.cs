// Stand-in only (no Unity counterpart): the frame loop that plays Unity's part. The host and the
// tests call Frame() once a frame; Start, Update, coroutines, tweens, LateUpdate and delayed
// destruction run in Unity's order, and time moves by a fixed step a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Seconds that one frame moves every clock.</summary>
        public const float FrameStep = 0.05f;

        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> s_FrameHooks = new List<Action>();

        /// <summary>Set by Application.Quit: the host stops running frames and quits.</summary>
        public static bool quitRequested;

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            // No FixedUpdate step runs in this frame, unlike Unity's player loop; only Start,
            // Update, coroutines, hooks and LateUpdate do.
            Time.Advance(FrameStep);
            Input.BeginFrame();

            for (int pass = 0; pass < 4; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Started && mb.isActiveAndEnabled)
                    {
                        mb.m_Started = true;
                        any = true;
                        IEnumerator routine = Messages.Invoke(mb, "Start", null) as IEnumerator;
                        if (routine != null)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
                if (!any)
                {
                    break;
                }
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled)
                {
                    Messages.Invoke(mb, "Update", null);
                }
            }

            Coroutines.Tick(false);

            foreach (Action hook in s_FrameHooks.ToArray())
            {
                Messages.Guard(hook);
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled)
                {
                    Messages.Invoke(mb, "LateUpdate", null);
                }
            }

            Coroutines.Tick(true);
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        /// <summary>Runs as many frames as the seconds take.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled)
                {
                    Messages.Invoke(mb, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>The app quits: OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled)
                {
                    Messages.Invoke(mb, "OnApplicationQuit", null);
                }
            }
            DestroyAll();
        }

        /// <summary>Destroys every object and clears the clocks and input (for tests).</summary>
        public static void Reset()
        {
            DestroyAll();
            quitRequested = false;
            s_FrameHooks.Clear();
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.Unload();
            Resources.UnloadAll();
        }

        private static void DestroyAll()
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                DestroyNow(root);
            }
            s_PendingDestroy.Clear();
            s_Behaviours.Clear();
            Coroutines.Clear();
        }

        internal static void AddFrameHook(Action hook)
        {
            if (!s_FrameHooks.Contains(hook))
            {
                s_FrameHooks.Add(hook);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static IEnumerable<GameObject> Roots
        {
            get { return s_Roots.ToArray(); }
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject root in s_Roots.ToArray())
            {
                Collect(root.m_Transform, type, includeInactive, result);
            }
            return result;
        }

        private static void Collect(Transform t, Type type, bool includeInactive, List<Object> result)
        {
            GameObject go = t.m_GameObject;
            if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            if (type.IsInstanceOfType(go))
            {
                result.Add(go);
            }
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    result.Add(c);
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                Collect(child, type, includeInactive, result);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.m_GameObject.activeInHierarchy)
            {
                Wake(mb);
                if (mb.enabled && !mb.m_Destroyed)
                {
                    Messages.Invoke(mb, "OnEnable", null);
                }
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (mb.m_Awoken)
            {
                return;
            }
            mb.m_Awoken = true;
            s_Behaviours.Add(mb);
            Messages.Invoke(mb, "Awake", null);
        }

        /// <summary>Wakes the behaviours of an active subtree that have not woken yet.</summary>
        internal static void WakeNew(Transform t)
        {
            GameObject go = t.m_GameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Awoken && !mb.m_Destroyed)
                {
                    Wake(mb);
                    if (mb.isActiveAndEnabled)
                    {
                        Messages.Invoke(mb, "OnEnable", null);
                    }
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                WakeNew(child);
            }
        }

        internal static void OnEnabledChanged(Behaviour b, bool before)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || before == mb.isActiveAndEnabled)
            {
                return;
            }
            if (mb.isActiveAndEnabled)
            {
                Wake(mb);
                Messages.Invoke(mb, "OnEnable", null);
            }
            else if (mb.m_Awoken)
            {
                Messages.Invoke(mb, "OnDisable", null);
            }
        }

        internal static void OnActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after)
            {
                return;
            }
            Propagate(go.m_Transform, after, true);
        }

        private static void Propagate(Transform t, bool active, bool first)
        {
            GameObject go = t.m_GameObject;
            if (!first && !go.m_ActiveSelf)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || mb.m_GameObject != go)
                {
                    continue;
                }
                if (active)
                {
                    Wake(mb);
                    if (mb.enabled && mb.isActiveAndEnabled)
                    {
                        Messages.Invoke(mb, "OnEnable", null);
                    }
                }
                else
                {
                    Coroutines.StopAll(mb);
                    if (mb.m_Awoken && mb.enabled)
                    {
                        Messages.Invoke(mb, "OnDisable", null);
                    }
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                Propagate(child, active, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> pending in s_PendingDestroy.ToArray())
            {
                if (pending.Value <= Time.time + 1e-4f)
                {
                    s_PendingDestroy.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyTree(go.m_Transform);
                Transform t = go.m_Transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                }
                s_Roots.Remove(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // and logs an error instead.
                if (c is Transform)
                {
                    DestroyNow(c.m_GameObject);
                    return;
                }
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyTree(Transform t)
        {
            foreach (Transform child in t.m_Children.ToArray())
            {
                DestroyTree(child);
            }
            GameObject go = t.m_GameObject;
            foreach (Component c in go.m_Components.ToArray())
            {
                DestroyComponent(c);
            }
            go.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                if (mb.m_Awoken)
                {
                    if (mb.isActiveAndEnabled)
                    {
                        Messages.Invoke(mb, "OnDisable", null);
                    }
                    Messages.Invoke(mb, "OnDestroy", null);
                }
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }
    }
}
