/*
 * Provides the ship collection tab. Init builds one list per world, 1 to 4, and creates an icon
 * for each ship of that world under the matching m_WorldShips parent, numbering the icons with
 * consecutive ship ids. On every opening, icons in worlds up to the current game index are
 * refreshed from the panel's ShipBoughtData, and title 1 is shown.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SydaTia.Game;

    [System.Serializable]
    public class ShipInfoTab : TabBase
    {
		[SerializeField]
		private PlayerInfoPanel m_PlayerInfoPanel;    
		[SerializeField]
		private GameObject m_ShipItem;
		[SerializeField]
		private Transform[] m_WorldShips;

		private Dictionary<int, List<ShipBoughtInfoIcon>> m_ShipBoughtDictionary = new Dictionary<int, List<ShipBoughtInfoIcon>>();

        public override void Init()
        {
            base.Init();
			// Keys 1 to 4 are the only worlds; ResetIcons looks worlds up by these keys.
			for(int i = 1; i < 5; i++)
			{
				m_ShipBoughtDictionary.Add(i, new List<ShipBoughtInfoIcon>());
			}
			InitShipItem();
        }

        public override void OnTabOpen()
        {
            base.OnTabOpen();
			ResetIcons();
			m_PlayerInfoPanel.ShowTitle(1);
        }

		public override void OnPanelClose ()
		{
			base.OnPanelClose ();

		}

		private void InitShipItem()
		{
			for(int i = 1; i < 5; i++)
			{
				int shipCountPerWorld = TDShipTable.GetWorldShipCount(i);
				int firstShipIdInWorld = TDShipTable.GetFirstShipIdInWorld(i);

				for(int j = 0; j < shipCountPerWorld; j++)
				{
					// m_WorldShips starts at 0, so world i uses entry i-1 and the array needs at
					// least four parents.
					GameObject shipItem = GameObject.Instantiate(m_ShipItem, m_WorldShips[i-1]);
					ShipBoughtInfoIcon shipItemInfo = shipItem.GetComponent<ShipBoughtInfoIcon>();
					m_ShipBoughtDictionary[i].Add(shipItemInfo);

					// Ids count up from the world's first id; for example, a first id of 10 with 3
					// ships gives 10, 11 and 12.
					shipItemInfo.ShipId = firstShipIdInWorld + j;
				}
			}
		}

		private void ResetIcons()
		{
			ShipBoughtData shipBoughtData = m_PlayerInfoPanel.ShipBoughtData;
			int nowGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
			// Worlds above m_NewGameIndex are not visited and keep their current look; the index
			// has to stay within 1 to 4, the keys created in Init.
			for(int i = 1; i <= nowGameIndex; i++)
			{
				foreach(var item in m_ShipBoughtDictionary[i])
				{
					// A ship counts as unlocked when its id is no higher than the highest unlocked
					// id for its world. If its bought data is missing, a warning is logged and it
					// shows as unlocked with 0 bought.
					if(item.ShipId <= shipBoughtData.GetUnlockedShipIdInWorldByIndex(i))
					{
						var data = shipBoughtData.GetTotalShipBoughtData(i, item.ShipId);
						if(data == null)
						{
							Log.w("shipboughtitem is null");
							item.ShowUnlocked(0);
							continue;
						}
						item.ShowUnlocked(data.shipBoughtCount);
					}
					else
					{
						item.ShowLocked();
					}
				}
			}
		}


    }
