/*
 * Builds the current world under a root, restores the saved ships and then announces the load.
 * ChangeWorld reuses the root kept from the last LoadWorld.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界加载：建立当前世界（星球、海面、码头和航线、摄像机），并把存档中的船放回海上
    /// </summary>
    public class WorldLoader : TSingleton<WorldLoader>
    {
        private Transform m_Root;

        public void LoadWorld(Transform root)
        {
            m_Root = root;
            TMonoSingleton<MainCamera>.S.ZoomOut();
            WorldController world = WorldController.S;
            // An existing WorldController is reused; otherwise a new "World" object with gravity
            // and world components is made under root.
            if (world == null)
            {
                GameObject go = new GameObject("World");
                go.transform.SetParent(root);
                go.AddComponent<GravityAttractor>();
                world = go.AddComponent<WorldController>();
            }
            TSingleton<LPWaterCreat>.S.CreatWater(world.transform, "Water");
            TMonoSingleton<HarborMgr>.S.BuildHarbors(world);
            TMonoSingleton<ShipsMgr>.S.SpawnSavedShips();
            // Sent last, so listeners find the water, harbors and ships already in place.
            TSingleton<EventSystem>.S.Send(EventID.OnWorldLoaded);
        }

        /// <summary>
        /// The next world, once the old one is cleared; the old world's ships leave the board too.
        /// </summary>
        public void ChangeWorld()
        {
            TMonoSingleton<ShipMergeBtnContainerMgr>.S.ClearShipMergeBtnInContainr();
            // m_Root comes from the previous LoadWorld, so LoadWorld must have run once before
            // ChangeWorld is called.
            LoadWorld(m_Root);
            WorldBgController.S.Init();
        }
    }
}
