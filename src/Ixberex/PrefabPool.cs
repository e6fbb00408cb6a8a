using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 按预制体名字缓存物体：回收的物体隐藏起来，留给同名的下一次取用
    /// </summary>
    public class PrefabPool
    {
        private readonly Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> m_PrefabNames = new Dictionary<GameObject, string>();

        public void Clear()
        {
            m_Pools.Clear();
            m_PrefabNames.Clear();
        }

        /// <summary>
        /// A recycled one of that prefab, shown again under the parent, or a new one made there.
        /// </summary>
        public GameObject Get(string prefabName, Transform parent)
        {
            Stack<GameObject> pool;
            if (m_Pools.TryGetValue(prefabName, out pool))
            {
                while (pool.Count > 0)
                {
                    GameObject pooled = pool.Pop();
                    if (pooled != null)
                    {
                        pooled.transform.SetParent(parent);
                        pooled.SetActive(true);
                        return pooled;
                    }
                }
            }
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>(prefabName), parent);
            obj.name = prefabName;
            m_PrefabNames[obj] = prefabName;
            return obj;
        }

        /// <summary>
        /// Hides the object and keeps it for the next Get of its prefab; one this pool did not make
        /// is left alone.
        /// </summary>
        public void Recycle(GameObject obj)
        {
            string prefabName;
            if (obj == null || !m_PrefabNames.TryGetValue(obj, out prefabName))
            {
                return;
            }
            obj.SetActive(false);
            Stack<GameObject> pool;
            if (!m_Pools.TryGetValue(prefabName, out pool))
            {
                pool = new Stack<GameObject>();
                m_Pools.Add(prefabName, pool);
            }
            pool.Push(obj);
        }
    }
}
