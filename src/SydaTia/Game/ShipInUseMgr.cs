using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界中船只数量的管理：可以同时航行的船只上限随等级提升
    /// </summary>
    public class ShipInUseMgr : TMonoSingleton<ShipInUseMgr>
    {
        private int m_MaxShipCount = -1;

        /// <summary>
        /// The ships at sea, each as its id and uid.
        /// </summary>
        public List<int[]> GetLstInUse()
        {
            List<int[]> list = new List<int[]>();
            foreach (ShipController ship in TMonoSingleton<ShipsMgr>.S.ShipList)
            {
                list.Add(new[] { ship.ShipId, ship.ShipUid });
            }
            return list;
        }

        /// <summary>
        /// The sea holds as many ships as the levels reached have given.
        /// </summary>
        public bool IsCanAddShip2World()
        {
            if (m_MaxShipCount < 0)
            {
                DealWithBoatSumRetio();
            }
            return TMonoSingleton<ShipsMgr>.S.ShipList.Count < m_MaxShipCount;
        }

        /// <summary>
        /// Takes the ship limit of the player's level (the level-up's slot reward).
        /// </summary>
        public void DealWithBoatSumRetio()
        {
            m_MaxShipCount = TDLevelTable.GetShipTotalLimitRewardByID(GameDataMgr.S.GetPlayerInfoData().Level);
        }
    }
}
