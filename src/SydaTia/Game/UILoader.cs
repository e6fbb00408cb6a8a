using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 主界面上动态生成的物体（合并按钮、合并特效、拖拽影子、送船特效）的加载和回收池
    /// </summary>
    public class UILoader : TSingleton<UILoader>
    {
        private const string MERGE_BTN = "ShipMergeBtn";
        private const string MERGE_EFF = "ShipMergeEff";
        private const string GIVE_SHIP_EFF = "GiveShipEffect";
        private const string SHIP_SHADOW = "ShipShdowInUI";

        private readonly Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<GameObject, string> m_PrefabNames = new Dictionary<GameObject, string>();

        public void Init()
        {
            m_Pools.Clear();
            m_PrefabNames.Clear();
        }

        public GameObject SpawnMergeBtn()
        {
            return Spawn(MERGE_BTN);
        }

        public GameObject SpawShipMergeEff()
        {
            return Spawn(MERGE_EFF);
        }

        public GameObject SpawnGiveShipEffect()
        {
            return Spawn(GIVE_SHIP_EFF);
        }

        public GameObject SpawnShipShadow()
        {
            return Spawn(SHIP_SHADOW);
        }

        /// <summary>
        /// A recycled object is hidden and kept for the next spawn of its kind.
        /// </summary>
        public void RecycleObj(GameObject obj)
        {
            string prefabName;
            if (obj == null || !m_PrefabNames.TryGetValue(obj, out prefabName))
            {
                return;
            }
            obj.SetActive(false);
            m_Pools[prefabName].Push(obj);
        }

        /// <summary>
        /// Takes one from the pool, or makes one, on the main game screen.
        /// </summary>
        private GameObject Spawn(string prefabName)
        {
            Stack<GameObject> pool;
            if (!m_Pools.TryGetValue(prefabName, out pool))
            {
                pool = new Stack<GameObject>();
                m_Pools.Add(prefabName, pool);
            }
            while (pool.Count > 0)
            {
                GameObject pooled = pool.Pop();
                if (pooled != null)
                {
                    pooled.SetActive(true);
                    return pooled;
                }
            }
            Transform parent = Object.FindObjectOfType<MainGamePanel>().transform;
            GameObject obj = Object.Instantiate(Resources.Load<GameObject>(prefabName), parent);
            obj.name = prefabName;
            m_PrefabNames[obj] = prefabName;
            return obj;
        }
    }
}
