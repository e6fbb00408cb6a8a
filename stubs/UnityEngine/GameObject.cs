// Stand-in for UnityEngine.GameObject: a named object holding components in a transform
// hierarchy, with activation. Blank objects (from placeholder prefabs) add a blank component on
// GetComponent when they hold none of that type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>A placeholder object: GetComponent adds what it lacks.</summary>
        internal bool m_IsBlank;
        /// <summary>A prefab asset: never in the scene, never awake.</summary>
        internal bool m_IsAsset;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, components)
        {
        }

        internal GameObject(string name, bool asset, params Type[] components)
        {
            this.name = name;
            m_IsAsset = asset;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
            {
                EngineLoop.AddRoot(this);
            }
            foreach (Type t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        internal bool IsAssetTree
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t.m_GameObject.m_IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            EngineLoop.OnActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return m_Transform;
            }
            if (type == typeof(RectTransform))
            {
                return EnsureRectTransform();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.OnComponentAdded(c);
            return c;
        }

        internal RectTransform EnsureRectTransform()
        {
            RectTransform rect = m_Transform as RectTransform;
            if (rect != null)
            {
                return rect;
            }
            rect = new RectTransform();
            rect.CopyFrom(m_Transform);
            m_Components[0] = rect;
            m_Transform = rect;
            return rect;
        }

        internal static bool CanAddBlank(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                && !type.ContainsGenericParameters;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c is T ? (T)(object)c : default(T);
        }

        public Component GetComponent(Type type)
        {
            if (type == typeof(RectTransform) && m_IsBlank)
            {
                return EnsureRectTransform();
            }
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            if (m_IsBlank && CanAddBlank(type) && !Prefabs.IsPrefabType(type))
            {
                return Prefabs.AddBlank(this, type, 1);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// On a blank object that holds none in its tree, a blank child carrying a blank T is
        /// added (named after the type).
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            if (all.Length == 0 && m_IsBlank && CanAddBlank(typeof(T)) && !Prefabs.IsPrefabType(typeof(T)))
            {
                GameObject child = new GameObject(typeof(T).Name, true, typeof(RectTransform));
                child.m_IsBlank = true;
                child.m_IsAsset = false;
                child.m_Transform.m_Parent = m_Transform;
                m_Transform.m_Children.Add(child.m_Transform);
                return (T)(object)Prefabs.AddBlank(child, typeof(T), 1);
            }
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(m_Transform, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy && !t.m_GameObject.IsAssetTree)
            {
                return;
            }
            foreach (Component c in t.m_GameObject.m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                Collect(child, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            Transform t = m_Transform;
            while (t != null)
            {
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (c is T && !c.m_Destroyed)
                    {
                        return (T)(object)c;
                    }
                }
                t = t.m_Parent;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (Object o in EngineLoop.FindAll(typeof(GameObject), false))
            {
                if (o.name == name)
                {
                    return (GameObject)o;
                }
            }
            return null;
        }
    }
}
