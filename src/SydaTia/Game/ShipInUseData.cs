/*
 * Keeps two persisted snapshots of ships in use: one for filled merge containers and one for ships
 * placed in the world. When its manager reports a change, each list is cleared, rebuilt from that
 * manager, and the data is marked dirty. The getters return the live lists, so edits made by
 * callers change the saved state.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game {
	public class ShipInUseData : DataDirtyHandler {

        public List<ShipInUseItem> m_ShipInMergeContainerList = new List<ShipInUseItem>();
		public List<ShipInUseItem> m_ShipInWorldList = new List<ShipInUseItem>();

        /// <summary>
        /// One slot record: merge-container entries leave the uid at 0, and world entries use
        /// container index 0.
        /// </summary>
        public class ShipInUseItem {
            // id表示ship的id
            public int m_ShipId;

            // 不确定这个格位是哪种类型（World或MergeContainer）的话，就填0
            public int m_ContainerIndex;

            // 当明确知道这个格位是World格位时，填对应的uId
            public int m_ShipUid;

            public ShipInUseItem() { }

            // 索引和value表示一个格位而并非ship的等级
            public ShipInUseItem(int shipId, int containerIndex) {
                this.m_ShipId = shipId;
                this.m_ContainerIndex = containerIndex;
            }

            /// <summary>
            /// 表示一个World格位
            /// </summary>
            public ShipInUseItem(int shipId, int containerIndex, int shipUid) {
                this.m_ShipId = shipId;
                this.m_ContainerIndex = containerIndex;
                this.m_ShipUid = shipUid;
            }
        }        

        public ShipInUseData()
        {        
        }

		public void SetDefaultValue()
		{
            m_ShipInMergeContainerList.Clear ();
			m_ShipInWorldList.Clear ();
		}

		public List<ShipInUseItem> GetShipListInWorld()
		{
			return m_ShipInWorldList;
		}

		public List<ShipInUseItem> GetShipListInMergeContainer()
		{
			return m_ShipInMergeContainerList;
		}

        public void OnShipInUseChanged() {
            m_ShipInMergeContainerList.Clear();

            SortedDictionary<int, ShipMergeBtnContainer> mergeContainerDic = 
                TMonoSingleton<ShipMergeBtnContainerMgr>.S.m_ShipMergeBtnContainerDic;
            // The dictionary is sorted by key, so the list is rebuilt in ascending container key
            // order, and empty containers are skipped.
            foreach (var container in mergeContainerDic.Values) {
                if (!container.IsFilled) {
                    continue;
                }
                var shipMergeBtn = container.ShipMergeBtn;
                var shipInUseItem = new ShipInUseItem(
                    shipMergeBtn.ShipID,
                    container.m_Index);
                m_ShipInMergeContainerList.Add(shipInUseItem);
            }
            SetDataDirty();
        }

		public void OnShipInWorldChange()
		{
			m_ShipInWorldList.Clear ();

            var list = TMonoSingleton<ShipInUseMgr>.S.GetLstInUse();
            ShipInUseItem item = null;
            for (int i = 0; i < list.Count; i++) {
                // Each manager entry is read as a pair, with index 0 as the ship id and index 1 as
                // the uid; the container index is fixed at 0.
                item = new ShipInUseItem(list[i][0], 0, list[i][1]);
                m_ShipInWorldList.Add(item);
            }

            SetDataDirty ();
		}

        /// <summary>
        /// Empties both lists without rebuilding them from the managers.
        /// </summary>
        public void OnNewWorldUnlocked() {
            m_ShipInMergeContainerList.Clear();
            m_ShipInWorldList.Clear();
        }
	}
}
