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

        private readonly PrefabPool m_Pool = new PrefabPool();

        public void Init()
        {
            m_Pool.Clear();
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
            m_Pool.Recycle(obj);
        }

        /// <summary>
        /// Takes one from the pool, or makes one, on the main game screen.
        /// </summary>
        private GameObject Spawn(string prefabName)
        {
            return m_Pool.Get(prefabName, Object.FindObjectOfType<MainGamePanel>().transform);
        }
    }
}
