/*
 * Fills a player statistics tab when it is initialised. Each row of the serialized info list gets
 * a translation key for its title and a current value read from the game's data managers. Each
 * kill-monster icon then refreshes itself. Opening the tab only asks the shared panel to show
 * title 0, so nothing here refreshes the figures on later openings.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Ixberex.Extension;
using SydaTia.Game;

    [System.Serializable]
    public class PlayerInfoTab : TabBase
    {
		[SerializeField]
		private PlayerInfoPanel m_PlayerInfoPanel;

        [SerializeField]
        private Text m_PlayerEarningNumText;
        
        [System.Serializable]
        public struct InfoItem
        {
            public Text itemTitleText;
            public Text itemValueText;
        }

        [SerializeField]
        private List<KillMonsterInfoIcon> m_MonsterItems;

        [SerializeField]
        private List<InfoItem> m_InfoItems;
        


        public override void Init()
        {
            base.Init();

			// The base setup runs first, then the rows are filled once.
			InitWidget();
        }

        public override void OnTabOpen()
        {
            base.OnTabOpen();
			// Title index 0 belongs to this tab in the shared PlayerInfoPanel; ShipInfoTab passes
			// 1 and SetTab passes 2.
			m_PlayerInfoPanel.ShowTitle(0);
        }

		private void InitWidget()
		{
			// These are declared outside the loop, so an index past 7 matches no case and that row
			// repeats the title and value left from the previous row.
			string titleText = string.Empty;
			string infoText = string.Empty;

            for (int i = 0; i < m_InfoItems.Count; i++)
            {
                // A row's position in m_InfoItems decides which statistic it shows, so the
                // inspector order has to follow cases 0 to 7.
                switch(i)
                {
                    case 0:
                        titleText = "PlayerinfoPanel_PlayTIme";
                        long gameTotalTime = TimeRecordMgr.S.GameTotalTime();
                        // The recorded total play time is turned into its display string by
                        // DigitMgr.
                        infoText = DigitMgr.S.GetGameTimeByS(gameTotalTime);
                        break;
                    case 1:
                        titleText = "PlayerInfoPanel_PlayerLv";
                        infoText = GameDataMgr.S.GetPlayerInfoData().Level.ToString();
                        break;
                    case 2:
                        titleText = "PlayerInfoPanel_TotalIncome";
                        // Total gold is shown in DigitMgr's shortened form with its sign suffix
                        // rather than as a raw number.
                        infoText = DigitMgr.S.GetShowDigitSumSign(GameDataMgr.S.GetPlayerInfoData().GetTotalGoldCount());
                        break;
                    case 3:
                        titleText = "PlayerInfoPanel_IncomeRate";
                        infoText = ShipsMgr.S.GetTotalIncomePerSec().ToString();
                        break;
                    case 4:
                        titleText = "PlayerInfoPanel_BoatCount";
                        infoText = GameDataMgr.S.GetShipBoughtData().GetTotalShipCount().ToString();
                        break;
                    case 5:
                        titleText = "PlayerInfoPanel_HarborCount";
                        infoText = GameDataMgr.S.GetAreaUnlockedData().GetUnloclTotalSum().ToString();
                        break;
                    case 6:
                        titleText = "PlayerInfoPanel_TechPoint";
                        infoText = GameDataMgr.S.GetTalentData().m_TPAddTotalCount.ToString();
                        break;
                    case 7:
                        titleText = "PlayerInfoPanel_Treasure";
                        infoText = (GameDataMgr.S.GetPlayerInfoData().m_TreasureBoxCollectedCount).ToString();
                        break;

                }
                // The title is set as a key through the Text's AutoTranslation component, so every
                // title Text needs that component; the value is written as plain text.
                m_InfoItems[i].itemTitleText.GetComponent<AutoTranslation>().SetKey(titleText);
                m_InfoItems[i].itemValueText.text = infoText;           
            }

            // Each kill-monster icon fills in its own contents.
            foreach (var item in m_MonsterItems)
            {
                item.SetUIInfo();
            }
        }

        public override void OnTabClose()
        {
            base.OnTabClose();
        }
    }
