// Stand-in only: blank placeholder prefabs and Instantiate. Prefabs and scenes are not written,
// so a prefab is a blank object carrying the class of its name; instantiating clones the
// hierarchy with its serialized fields (references inside the clone point into the clone), then
// fills each serialized reference field that is still empty with a blank child named after the
// field, or with the component of that type that the object or a parent holds. The values a
// prefab would have set that blanks cannot give (how many elements an array holds, an array of
// names, how many elements a list holds, how many children an object has) come from
// Resources/PrefabData.txt: one line a value,
// "Class<TAB>field<TAB>value": a count, or '|'-separated names (for an enum field of the
// elements of a list or array, the i-th element's value); "inactive" for an object field whose
// blank starts inactive; "field.group" 1 makes an array of toggles one toggle group; the field
// "children" gives an object of that class as many blank children, the field "collider" a
// Collider of that radius.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        private static Dictionary<string, Type> s_TypesByName;
        private static readonly HashSet<Type> s_PrefabTypes = new HashSet<Type>();

        /// <summary>
        /// A class that a placeholder prefab carries as its own is that prefab's script, so other
        /// placeholders never get it added.
        /// </summary>
        internal static bool IsPrefabType(Type type)
        {
            return s_PrefabTypes.Contains(type);
        }

        internal static Type FindBehaviourType(string name)
        {
            if (s_TypesByName == null)
            {
                s_TypesByName = new Dictionary<string, Type>();
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = Array.FindAll(e.Types, t => t != null);
                    }
                    foreach (Type t in types)
                    {
                        if (typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && !s_TypesByName.ContainsKey(t.Name))
                        {
                            s_TypesByName[t.Name] = t;
                        }
                    }
                }
            }
            Type found;
            return s_TypesByName.TryGetValue(name, out found) ? found : null;
        }

        internal static GameObject BlankPrefab(string name)
        {
            GameObject go = new GameObject(name, true, typeof(RectTransform));
            go.m_IsBlank = true;
            Type type = FindBehaviourType(name);
            if (type != null)
            {
                s_PrefabTypes.Add(type);
                go.AddComponent(type);
            }
            return go;
        }

        internal static Transform TransformOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null)
            {
                return go.transform;
            }
            Component c = o as Component;
            return c == null ? null : c.transform;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
            {
                sourceGo = sourceComponent.gameObject;
            }
            if (sourceGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(sourceGo.transform, map);
            clone.name = sourceGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopySerialized(from, (Component)pair.Value, map);
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component to = pair.Value as Component;
                if (to != null && !(to is Transform))
                {
                    FillFields(to, 1);
                }
            }

            clone.m_IsAsset = false;
            Transform t = clone.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldPositionStays)
                {
                    t.position = sourceGo.transform.position;
                }
            }
            else
            {
                EngineLoop.AddRoot(clone);
            }
            EngineLoop.WakeNew(t);
            if (sourceComponent != null)
            {
                return map[sourceComponent];
            }
            return clone;
        }

        private static GameObject CloneTree(Transform source, Dictionary<Object, Object> map)
        {
            GameObject from = source.m_GameObject;
            Type[] rect = source is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject to = new GameObject(from.name, true, rect);
            to.m_ActiveSelf = from.m_ActiveSelf;
            to.m_IsBlank = from.m_IsBlank;
            to.tag = from.tag;
            to.layer = from.layer;
            Transform t = to.m_Transform;
            t.localPosition = source.localPosition;
            t.localRotation = source.localRotation;
            t.localScale = source.localScale;
            if (source is RectTransform)
            {
                RectTransform rs = (RectTransform)source;
                RectTransform rt = (RectTransform)t;
                rt.sizeDelta = rs.sizeDelta;
                rt.pivot = rs.pivot;
            }
            map[from] = to;
            map[source] = t;
            foreach (Component c in from.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = to;
                to.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Children)
            {
                GameObject childCopy = CloneTree(child, map);
                childCopy.m_Transform.m_Parent = t;
                t.m_Children.Add(childCopy.m_Transform);
                childCopy.m_IsAsset = false;
            }
            return to;
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, const or [NonSerialized].</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), true))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsSerializable
                && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && !type.IsArray
                && !type.IsGenericType;
        }

        private static void CopySerialized(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType(), typeof(Component)))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object copy = Activator.CreateInstance(type, true);
                CopySerialized(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>Adds a component to a placeholder, fills its fields, then wakes it.</summary>
        internal static Component AddBlank(GameObject go, Type type, int depth)
        {
            bool wasAsset = go.m_IsAsset;
            go.m_IsAsset = true;
            Component c = go.AddComponent(type);
            FillFields(c, depth);
            go.m_IsAsset = wasAsset;
            EngineLoop.WakeNew(go.m_Transform);
            return c;
        }

        private static Dictionary<string, string> s_PrefabData;

        private static string PrefabData(Type type, string field)
        {
            if (s_PrefabData == null)
            {
                s_PrefabData = new Dictionary<string, string>();
                TextAsset file = Resources.Load<TextAsset>("PrefabData");
                foreach (string line in file == null ? new string[0] : file.text.Split('\n'))
                {
                    string[] cells = line.Trim().Split('\t');
                    if (cells.Length == 3)
                    {
                        s_PrefabData[cells[0] + "." + cells[1]] = cells[2];
                    }
                }
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                string value;
                if (s_PrefabData.TryGetValue(t.Name + "." + field, out value))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>Fills the empty serialized reference fields of a component on a placeholder.</summary>
        internal static void FillFields(Component target, int depth)
        {
            string children = PrefabData(target.GetType(), "children");
            Transform t = target.transform;
            for (int i = t.childCount; children != null && i < int.Parse(children); i++)
            {
                GameObject child = new GameObject("child" + i, true, typeof(RectTransform));
                child.m_IsBlank = true;
                child.m_IsAsset = false;
                child.m_Transform.m_Parent = t;
                t.m_Children.Add(child.m_Transform);
            }
            string radius = PrefabData(target.GetType(), "collider");
            if (radius != null && !target.gameObject.m_Components.Exists(c => c is Collider))
            {
                target.gameObject.AddComponent<Collider>().radius = float.Parse(radius, System.Globalization.CultureInfo.InvariantCulture);
            }
            FillObject(target, target.gameObject, depth);
        }

        /// <summary>
        /// The elements of an array or list from the prefab data: names, blank children, or
        /// serializable objects with their own fields filled (under a child named after the field
        /// and the index).
        /// </summary>
        private static IList PrefabElements(Type declaring, FieldInfo f, GameObject owner, int depth)
        {
            string value = PrefabData(declaring, f.Name);
            Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            List<object> items = new List<object>();
            if (value != null && element == typeof(string))
            {
                items.AddRange(value.Split('|'));
            }
            for (int i = 0; value != null && element != typeof(string) && i < int.Parse(value); i++)
            {
                if (typeof(Object).IsAssignableFrom(element))
                {
                    items.Add(BlankFor(element, f.Name + i, owner, depth, true));
                }
                else
                {
                    // As in a prefab, each element's objects lie under its own child.
                    object item = Activator.CreateInstance(element, true);
                    FillObject(item, (GameObject)BlankFor(typeof(GameObject), f.Name + i, owner, depth, true), depth + 1);
                    SetElementEnums(item, i);
                    items.Add(item);
                }
            }
            if (element == typeof(UI.Toggle) && PrefabData(declaring, f.Name + ".group") == "1")
            {
                UI.ToggleGroup group = owner.AddComponent<UI.ToggleGroup>();
                foreach (object toggle in items)
                {
                    ((UI.Toggle)toggle).group = group;
                }
            }
            IList result = f.FieldType.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(f.FieldType);
            for (int i = 0; i < items.Count; i++)
            {
                if (f.FieldType.IsArray)
                {
                    result[i] = items[i];
                }
                else
                {
                    result.Add(items[i]);
                }
            }
            return result;
        }

        /// <summary>The enum fields that the prefab data sets element by element.</summary>
        private static void SetElementEnums(object item, int index)
        {
            foreach (FieldInfo f in SerializedFields(item.GetType(), typeof(Component)))
            {
                string value = PrefabData(item.GetType(), f.Name);
                if (value != null && f.FieldType.IsEnum)
                {
                    f.SetValue(item, Enum.Parse(f.FieldType, value.Split('|')[index]));
                }
            }
        }

        private static void FillObject(object target, GameObject owner, int depth)
        {
            if (depth > 4)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType(), typeof(Component)))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly)
                {
                    continue;
                }
                Type type = f.FieldType;
                object value = f.GetValue(target);
                if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    if (value == null || ((IList)value).Count == 0)
                    {
                        f.SetValue(target, PrefabElements(target.GetType(), f, owner, depth));
                    }
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(type))
                {
                    if (!(value is Object) || !((Object)value))
                    {
                        Object blank = BlankFor(type, f.Name, owner, depth);
                        if (blank != null)
                        {
                            f.SetValue(target, blank);
                            if (PrefabData(target.GetType(), f.Name) == "inactive")
                            {
                                TransformOf(blank).m_GameObject.m_ActiveSelf = false;
                            }
                        }
                    }
                    continue;
                }
                if (IsSerializableClass(type))
                {
                    if (value == null && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        value = Activator.CreateInstance(type, true);
                        f.SetValue(target, value);
                    }
                    if (value != null)
                    {
                        FillObject(value, owner, depth + 1);
                    }
                }
            }
        }

        private static Object BlankFor(Type type, string fieldName, GameObject owner, int depth, bool newChild = false)
        {
            if (!newChild && typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && type != typeof(RectTransform))
            {
                for (Transform t = owner.m_Transform; t != null; t = t.m_Parent)
                {
                    foreach (Component c in t.m_GameObject.m_Components)
                    {
                        if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                        {
                            return c;
                        }
                    }
                }
                if (!GameObject.CanAddBlank(type))
                {
                    return null;
                }
            }
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                GameObject child = new GameObject(fieldName, true, typeof(RectTransform));
                child.m_IsBlank = true;
                child.m_Transform.m_Parent = owner.m_Transform;
                owner.m_Transform.m_Children.Add(child.m_Transform);
                child.m_IsAsset = false;
                if (type == typeof(GameObject))
                {
                    return child;
                }
                if (type == typeof(Transform) || type == typeof(RectTransform))
                {
                    return child.m_Transform;
                }
                return AddBlank(child, type, depth + 1);
            }
            if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object asset = (Object)Activator.CreateInstance(type);
                asset.name = fieldName;
                return asset;
            }
            return null;
        }
    }
}
