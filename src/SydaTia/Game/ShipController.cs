using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界中航行的船：沿航线绕星球航行，每到达一个已解锁的码头就按收益获得金币
    /// </summary>
    public class ShipController : MonoBehaviour
    {
        /// <summary>
        /// World units a second at a speed display of 100%.
        /// </summary>
        private const float BASE_MOVE_SPEED = 3f;
        private const float TO_WAY_POINT_MIN_DISTANCE = 0.5f;

        private int m_ShipId;
        private int m_ShipUid;
        private GravityBody m_GravityBody;
        private Harbor m_LastHarbor;
        private float m_TripSeconds;

        public int ShipId
        {
            get { return m_ShipId; }
        }

        public int ShipUid
        {
            get { return m_ShipUid; }
        }

        /// <summary>
        /// The seconds that a trip between two harbors takes: the way that it sails on its path
        /// at its speed.
        /// </summary>
        public float TripSeconds
        {
            get { return m_TripSeconds; }
        }

        /// <summary>
        /// Sets the ship on the path from the harbor it starts at.
        /// </summary>
        public void Init(int shipId, int shipUid, Path path, WayPoint startPoint)
        {
            m_ShipId = shipId;
            m_ShipUid = shipUid;
            m_LastHarbor = startPoint.GetComponent<Harbor>();
            WorldController world = WorldController.S;
            m_GravityBody = gameObject.AddComponent<GravityBody>();
            GravityBody.GravityData data = new GravityBody.GravityData();
            data.moveSpd = BASE_MOVE_SPEED * TDShipTable.GetShipData(shipId).speedDisplayPercent / 100f;
            // The way runs on the sphere round the world's centre, and the ship turns
            // toWayPointMinDistance short of the harbor at each end.
            float length = -2f * TO_WAY_POINT_MIN_DISTANCE;
            for (int i = 1; i < path.m_WayPointList.Count; i++)
            {
                Vector3 from = path.m_WayPointList[i - 1].transform.position - world.transform.position;
                Vector3 to = path.m_WayPointList[i].transform.position - world.transform.position;
                length += (float)System.Math.Acos(Mathf.Clamp(Vector3.Dot(from.normalized, to.normalized), -1f, 1f)) * from.magnitude;
            }
            m_TripSeconds = length / data.moveSpd;
            data.worldRadius = world.GetWorldRadius();
            data.toWayPointMinDistance = TO_WAY_POINT_MIN_DISTANCE;
            m_GravityBody.SetGravityData(data);
            bool isForward = path.IsForwardPath(startPoint);
            m_GravityBody.SetPathAndWayPoint(path, isForward, path.FindNextWayPoint(isForward, startPoint));
            world.GetComponent<GravityAttractor>().AddGravityBody(m_GravityBody);
        }

        /// <summary>
        /// Gold for one arrival at an unlocked harbor, with every bonus that holds now.
        /// </summary>
        public long GetIncomePerHarbor()
        {
            TDShip ship = TDShipTable.GetShipData(m_ShipId);
            int income = ship.GetDataInWorld(ship.incomeArray, GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
            return (long)(income * TMonoSingleton<ShipsMgr>.S.GetIncomeScale());
        }

        private void Update()
        {
            if (m_GravityBody == null)
            {
                return;
            }
            // Harbors lie on the ships' sphere, so a ship passes right over the ones it reaches.
            foreach (Harbor harbor in TMonoSingleton<HarborMgr>.S.HarborList)
            {
                if (harbor != m_LastHarbor && Vector3.Distance(transform.position, harbor.transform.position) < TO_WAY_POINT_MIN_DISTANCE * 2f && harbor.IsUnlocked)
                {
                    m_LastHarbor = harbor;
                    TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, GetIncomePerHarbor());
                    TSingleton<EventSystem>.S.Send(EventID.OnShipReachHarbor, harbor.HarborId);
                }
            }
        }

        /// <summary>
        /// A monster attacks the ship: it stops until the monster is killed or leaves.
        /// </summary>
        public void Attacked()
        {
            m_GravityBody.IsFreezed = true;
            TSingleton<EventSystem>.S.Register(EventID.OnMonsterKilled, OnMonsterGone);
            TSingleton<EventSystem>.S.Register(EventID.OnMonsterLeave, OnMonsterGone);
        }

        private void OnMonsterGone(int key, params object[] param)
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterKilled, OnMonsterGone);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterLeave, OnMonsterGone);
            if (m_GravityBody != null)
            {
                m_GravityBody.IsFreezed = false;
            }
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterKilled, OnMonsterGone);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMonsterLeave, OnMonsterGone);
        }
    }
}
