using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 码头管理：按码头表建立当前世界的码头（世界序号×1000+n），以及连接相邻码头的航线
    /// </summary>
    public class HarborMgr : TMonoSingleton<HarborMgr>
    {
        private const string UNLOCK_TIP_PREFAB = "HarborUnlockTip";

        private readonly List<Harbor> m_HarborList = new List<Harbor>();
        private HarborUnlockTip m_UnlockTip;

        private void Awake()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnHarborUnlocked, OnHarborUnlocked);
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnHarborUnlocked, OnHarborUnlocked);
        }

        /// <summary>
        /// Paths between two unlocked harbors open to the ships.
        /// </summary>
        private void OnHarborUnlocked(int key, params object[] param)
        {
            TMonoSingleton<PathMgr>.S.RefreshUnlocked();
            RefreshUnlockTip();
        }

        /// <summary>
        /// Puts the unlock tip over the first harbor still locked, outward from the world.
        /// </summary>
        private void RefreshUnlockTip()
        {
            if (m_UnlockTip != null)
            {
                Destroy(m_UnlockTip.gameObject);
            }
            Harbor next = m_HarborList.Find(h => !h.IsUnlocked);
            if (next == null)
            {
                return;
            }
            GameObject go = Instantiate(Resources.Load<GameObject>(UNLOCK_TIP_PREFAB), next.transform);
            Vector3 center = WorldController.S.transform.position;
            go.transform.position = next.transform.position + (next.transform.position - center).normalized;
            m_UnlockTip = go.GetComponent<HarborUnlockTip>();
            m_UnlockTip.Init(next.HarborId);
        }

        public List<Harbor> HarborList
        {
            get { return m_HarborList; }
        }

        /// <summary>
        /// Puts the world's harbors evenly on a ring round the world at half its radius, and a
        /// path between each harbor and the next, through a point halfway on the sphere.
        /// </summary>
        public void BuildHarbors(WorldController world)
        {
            Clear();
            int worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            List<TDHarbor> rows = TDHarborTable.dataList.FindAll(h => h.harborID / 1000 == worldIndex);
            float height = world.GetWorldRadius() * 0.5f;
            for (int i = 0; i < rows.Count; i++)
            {
                float angle = 30f + 360f * i / rows.Count;
                Vector3 dir = Quaternion.Euler(i % 2 == 0 ? 15f : -15f, angle, 0f) * Vector3.back;
                WayPoint point = CreateWayPoint(world, "Harbor" + rows[i].harborID, world.transform.position + dir * height, WayPoint.Type.MainPoint);
                Harbor harbor = point.gameObject.AddComponent<Harbor>();
                harbor.Init(rows[i].harborID);
                m_HarborList.Add(harbor);
            }
            for (int i = 0; i + 1 < m_HarborList.Count; i++)
            {
                WayPoint from = m_HarborList[i].GetComponent<WayPoint>();
                WayPoint to = m_HarborList[i + 1].GetComponent<WayPoint>();
                Vector3 center = world.transform.position;
                Vector3 mid = center + ((from.transform.position - center) + (to.transform.position - center)).normalized * height;
                Path path = new GameObject("Path" + i).AddComponent<Path>();
                path.transform.SetParent(world.transform);
                path.m_WayPointList.Add(from);
                path.m_WayPointList.Add(CreateWayPoint(world, "PathPoint" + i, mid, WayPoint.Type.SubPoint));
                path.m_WayPointList.Add(to);
                TMonoSingleton<PathMgr>.S.AddPath(path);
            }
            TMonoSingleton<PathMgr>.S.RefreshUnlocked();
            RefreshUnlockTip();
            TSingleton<EventSystem>.S.Send(EventID.OnHarborMgrReady);
        }

        private static WayPoint CreateWayPoint(WorldController world, string name, Vector3 position, WayPoint.Type type)
        {
            WayPoint point = new GameObject(name).AddComponent<WayPoint>();
            point.m_Type = type;
            point.transform.SetParent(world.transform);
            point.transform.position = position;
            return point;
        }

        public Harbor GetHarbor(int harborId)
        {
            return m_HarborList.Find(h => h.HarborId == harborId);
        }

        public void Clear()
        {
            m_HarborList.Clear();
            TMonoSingleton<PathMgr>.S.Clear();
        }

        public bool IsAllHarborUnlocked()
        {
            return m_HarborList.TrueForAll(h => h.IsUnlocked);
        }

        public int GetAllHarborCount()
        {
            return m_HarborList.Count;
        }
    }
}
