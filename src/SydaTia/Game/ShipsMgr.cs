using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界中船只的管理：把存档中的船放回世界，把拖到海上的船放进世界，计算收益
    /// </summary>
    public class ShipsMgr : TMonoSingleton<ShipsMgr>
    {
        private const string SHIP_PREFAB = "Ship";

        private static int s_MaxShipUid;

        private readonly List<ShipController> m_ShipList = new List<ShipController>();

        public List<ShipController> ShipList
        {
            get { return m_ShipList; }
        }

        /// <summary>
        /// A uid that no ship has had.
        /// </summary>
        public static int GetShipUid()
        {
            return ++s_MaxShipUid;
        }

        public void Init()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnSpawnShipInWorld, OnSpawnShipInWorld);
        }

        /// <summary>
        /// Puts the saved ships of the world back on the sea; called once the world is built.
        /// </summary>
        public void SpawnSavedShips()
        {
            foreach (ShipInUseData.ShipInUseItem item in new List<ShipInUseData.ShipInUseItem>(GameDataMgr.S.GetShipInUseData().GetShipListInWorld()))
            {
                s_MaxShipUid = Mathf.Max(s_MaxShipUid, item.m_ShipUid);
                SpawnShip(item.m_ShipId, item.m_ShipUid, WorldController.S.transform.position + Vector3.back);
            }
            GameDataMgr.S.GetShipInUseData().OnShipInWorldChange();
        }

        /// <summary>
        /// A ship dragged to the sea: its id, uid and where it was dropped.
        /// </summary>
        private void OnSpawnShipInWorld(int key, params object[] param)
        {
            if (SpawnShip((int)param[0], (int)param[1], (Vector3)param[2]) != null)
            {
                GameDataMgr.S.GetShipInUseData().OnShipInWorldChange();
            }
        }

        /// <summary>
        /// Sets the ship at the unlocked harbor nearest to the position, on an open path from it.
        /// </summary>
        private ShipController SpawnShip(int shipId, int uid, Vector3 position)
        {
            Harbor start = null;
            KeyValuePair<bool, Path>? path = null;
            foreach (Harbor harbor in TMonoSingleton<HarborMgr>.S.HarborList)
            {
                KeyValuePair<bool, Path>? harborPath = TMonoSingleton<PathMgr>.S.FindNextPath(null, harbor.GetComponent<WayPoint>());
                if (harborPath != null && (start == null || Vector3.Distance(harbor.transform.position, position) < Vector3.Distance(start.transform.position, position)))
                {
                    start = harbor;
                    path = harborPath;
                }
            }
            if (start == null)
            {
                Log.w("No open path to put ship " + shipId + " on");
                return null;
            }
            GameObject go = Instantiate(Resources.Load<GameObject>(SHIP_PREFAB), WorldController.S.transform);
            go.name = "Ship" + uid;
            go.transform.position = start.transform.position;
            ShipController ship = go.GetComponent<ShipController>();
            ship.Init(shipId, uid, path.Value.Value, start.GetComponent<WayPoint>());
            m_ShipList.Add(ship);
            return ship;
        }

        public void Clear()
        {
            foreach (ShipController ship in m_ShipList)
            {
                Destroy(ship.gameObject);
            }
            m_ShipList.Clear();
        }

        /// <summary>
        /// Every bonus on the ships' income: talents, the income tool, the unlocked harbors, the
        /// harbor boost and the harbor income rate from the wheel.
        /// </summary>
        public float GetIncomeScale()
        {
            TalentData talent = GameDataMgr.S.GetTalentData();
            PlayerInfoData player = GameDataMgr.S.GetPlayerInfoData();
            float scale = (1f + talent.GetBoatIncomeScale() + talent.GetAllProfitScale()) * (1f + player.GetIncomeScale());
            scale *= 1f + GameDataMgr.S.GetAreaUnlockedData().m_UnlockAddRatio / 100f;
            if (player.IsHarborBoosting())
            {
                scale *= 2f;
            }
            if (player.IsReachHarborRating())
            {
                scale *= TDLuckyWheelTable.GetData(1003).GetRewardValue();
            }
            return scale;
        }

        /// <summary>
        /// The gold a second that the ships at sea bring, with every bonus: each ship earns its
        /// income once a trip between two harbors.
        /// </summary>
        public long GetTotalIncomePerSec()
        {
            double total = 0;
            foreach (ShipController ship in m_ShipList)
            {
                total += ship.GetIncomePerHarbor() / ship.TripSeconds;
            }
            return (long)total;
        }

        /// <summary>
        /// The gold a second of the ships at sea without bonuses.
        /// </summary>
        public long GetAllShipIncomePerSec()
        {
            int world = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            double total = 0;
            foreach (ShipController ship in m_ShipList)
            {
                TDShip data = TDShipTable.GetShipData(ship.ShipId);
                total += data.GetDataInWorld(data.incomeArray, world) / ship.TripSeconds;
            }
            return (long)total;
        }

        /// <summary>
        /// The offline-earnings talent's bonus.
        /// </summary>
        public float GetExtraIncomeScaleOffLine()
        {
            return GameDataMgr.S.GetTalentData().GetNormalOfflineProfitScale();
        }

        /// <summary>
        /// The damage of one tap on a monster: the ships' attack at the highest ship unlocked, on
        /// which the monsters' HP is set too.
        /// </summary>
        public int GetShipDamage()
        {
            return TDMonsterNewTable.GetData(GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld()).shipAtk;
        }
    }
}
