using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 码头管理：按码头表建立当前世界的码头（世界序号×1000+n），以及连接相邻码头的航线；
    /// 点击码头打开它的面板，码头解锁和领取时付给奖励
    /// </summary>
    public class HarborMgr : TMonoSingleton<HarborMgr>, IInputObserver
    {
        private const string UNLOCK_TIP_NAME = "HarborUnlockTip";

        /// <summary>
        /// A tap this near a harbor (world units), or this near the unlock tip on the screen
        /// (pixels), is on it; the tip floats this high above its harbor.
        /// </summary>
        private const float HARBOR_TAP_RADIUS = 1f;
        private const float TIP_TAP_PIXELS = 30f;
        private const float TIP_HEIGHT = 2f;

        private readonly List<Harbor> m_HarborList = new List<Harbor>();
        private HarborUnlockTip m_UnlockTip;

        private void Awake()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnHarborUnlocked, OnHarborUnlocked);
            TSingleton<EventSystem>.S.Register(EventID.OnCollectHarborReward, OnCollectHarborReward);
            TSingleton<EventSystem>.S.Register(EventID.OnAllHarborInThisWorldUnlocked, OnAllHarborUnlocked);
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnHarborUnlocked, OnHarborUnlocked);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCollectHarborReward, OnCollectHarborReward);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAllHarborInThisWorldUnlocked, OnAllHarborUnlocked);
            if (TMonoSingleton<InputMgr>.S != null)
            {
                TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
            }
        }

        /// <summary>
        /// Paths between two unlocked harbors open to the ships; the harbor gives its exp and TP
        /// (with the island TP talent) and starts making gold to collect.
        /// </summary>
        private void OnHarborUnlocked(int key, params object[] param)
        {
            int harborId = (int)param[0];
            TMonoSingleton<PathMgr>.S.RefreshUnlocked();
            RefreshUnlockTip();
            GetHarbor(harborId).Collect();
            float tpScale = 1f + GameDataMgr.S.GetTalentData().GetIslandTPScale();
            TSingleton<EventSystem>.S.Send(EventID.OnAddExp, TDHarborTable.GetHarborUnlockExpEarning(harborId));
            TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, (int)(TDHarborTable.GetHarborUnlockTPEarning(harborId) * tpScale));
        }

        /// <summary>
        /// Pays the gold that the harbor made since it was last collected.
        /// </summary>
        private void OnCollectHarborReward(int key, params object[] param)
        {
            TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, GetHarbor((int)param[0]).Collect());
        }

        /// <summary>
        /// Every harbor of the world is open: the world-progress tip offers the next world.
        /// </summary>
        private void OnAllHarborUnlocked(int key, params object[] param)
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.UnlockWorldTipPanel);
        }

        /// <summary>
        /// With only the main UI open, a tap on the unlock tip or on a harbor opens that harbor's
        /// panel.
        /// </summary>
        public void On_TouchStart(Gesture gesture)
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() || !TMonoSingleton<UIMgr>.S.IsOnlyExistMainUI())
            {
                return;
            }
            Camera cam = TMonoSingleton<MainCamera>.S.Camera;
            if (m_UnlockTip != null && Vector2.Distance(gesture.position, cam.WorldToScreenPoint(m_UnlockTip.transform.position)) <= TIP_TAP_PIXELS)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UnlockHarborPanel, m_UnlockTip.HarborId, false);
                return;
            }
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(gesture.position), out hit))
            {
                Harbor harbor = m_HarborList.Find(h => h.transform == hit.transform);
                if (harbor != null)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.UnlockHarborPanel, harbor.HarborId, harbor.IsUnlocked);
                }
            }
        }

        public void On_TouchDown(Gesture gesture)
        {
        }

        public void On_TouchUp(Gesture gesture)
        {
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
        }

        public void On_LongTap(Gesture gesture)
        {
        }

        /// <summary>
        /// Puts the unlock tip over the first harbor still locked. It is built in code and is no
        /// ray target, so it never hides the sea from a ship dropped there. The main panel's
        /// button offers the next world while every harbor is unlocked.
        /// </summary>
        private void RefreshUnlockTip()
        {
            if (m_UnlockTip != null)
            {
                Destroy(m_UnlockTip.gameObject);
            }
            Harbor next = m_HarborList.Find(h => !h.IsUnlocked);
            TSingleton<EventSystem>.S.Send(EventID.OnUnlockWorldBtnPop, next == null);
            if (next == null)
            {
                return;
            }
            m_UnlockTip = new GameObject(UNLOCK_TIP_NAME).AddComponent<HarborUnlockTip>();
            m_UnlockTip.transform.SetParent(next.transform);
            m_UnlockTip.transform.position = next.transform.position + Vector3.up * TIP_HEIGHT;
            m_UnlockTip.Init(next.HarborId);
        }

        public List<Harbor> HarborList
        {
            get { return m_HarborList; }
        }

        /// <summary>
        /// Puts the world's harbors evenly on a ring round the world at half its radius, a little
        /// up and down by turns so that none lies behind another as the camera first sees them,
        /// and a path between each harbor and the next, through a point halfway on the sphere.
        /// </summary>
        public void BuildHarbors(WorldController world)
        {
            Clear();
            int worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            List<TDHarbor> rows = TDHarborTable.dataList.FindAll(h => h.harborID / 1000 == worldIndex);
            float height = world.GetWorldRadius() * 0.5f;
            for (int i = 0; i < rows.Count; i++)
            {
                float angle = 360f * i / rows.Count;
                Vector3 dir = Quaternion.Euler(i % 2 == 0 ? 15f : -15f, angle, 0f) * Vector3.back;
                WayPoint point = CreateWayPoint(world, "Harbor" + rows[i].harborID, world.transform.position + dir * height, WayPoint.Type.MainPoint);
                point.gameObject.AddComponent<Collider>().radius = HARBOR_TAP_RADIUS;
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
