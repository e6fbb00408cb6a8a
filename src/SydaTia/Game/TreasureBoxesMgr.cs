using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 宝箱管理: once the treasure talent is learned, a box turns up on the sea in front of the
    /// camera each time the talent's find time (shortened while the telescope tool runs) has passed
    /// with no box out. A box is of a random row of the box table, with its diamonds, coins (seconds
    /// of income) and TP drawn from that row's ranges.
    /// </summary>
    public class TreasureBoxesMgr : TSingleton<TreasureBoxesMgr>
    {
        private float m_SearchSeconds;
        private TreasureBoxController m_Box;

        public void Init()
        {
            TMonoSingleton<Timer>.S.Post2Really(OnSecond, 1f, -1);
        }

        /// <summary>
        /// Called when the chest panel closes, paid or not: the box is gone.
        /// </summary>
        public void BoxCollected()
        {
            if (m_Box != null)
            {
                Object.Destroy(m_Box.gameObject);
            }
            m_Box = null;
        }

        private void OnSecond(int count)
        {
            // The talent's time is in milliseconds, -1 while it is not learned.
            float findMs = GameDataMgr.S.GetTalentData().GetFindTreasureTime();
            if (m_Box != null || findMs < 0f)
            {
                return;
            }
            m_SearchSeconds += 1f;
            if (m_SearchSeconds >= findMs / 1000f * (1f - GameDataMgr.S.GetPlayerInfoData().GetTreasureScale()))
            {
                m_SearchSeconds = 0f;
                SpawnBox(TDTreasureBoxConfigTable.dataList[RandomHelper.Range(0, TDTreasureBoxConfigTable.count)]);
            }
        }

        private void SpawnBox(TDTreasureBoxConfig row)
        {
            Transform world = WorldController.S.transform;
            Transform cam = TMonoSingleton<MainCamera>.S.transform;
            // On the camera's side of the world, above the merge board.
            Vector3 dir = (cam.position - world.position).normalized + cam.right * Random.Range(-0.5f, 0.5f) + cam.up * Random.Range(-0.2f, 0.8f);
            GameObject box = Object.Instantiate(Resources.Load<GameObject>("TreasureBox"), world);
            box.transform.position = world.position + dir.normalized * WorldController.S.GetWorldRadius() * 0.5f;
            m_Box = box.GetComponent<TreasureBoxController>();
            m_Box.Init((TreasureBoxController.BoxType)row.boxType, Roll(row.m_DiamondRewardArray),
                Roll(row.m_GoldRewardTimeArray) * TMonoSingleton<ShipsMgr>.S.GetAllShipIncomePerSec(), Roll(row.m_TPRewardArray));
        }

        /// <summary>
        /// A value in a "min|max" range, both ends included.
        /// </summary>
        private static int Roll(int[] range)
        {
            return RandomHelper.Range(range[0], range[1] + 1);
        }
    }
}
