/*
 * Hosts three tabs (player info, ship info and settings), switched by toggles whose value changes
 * open or close the matching tab with a click sound. Initialization reads ship and area data,
 * wires the close button and toggles, initializes each tab and then turns on the first toggle. The
 * new-game index is refreshed on every open and exposed to the tabs along with the ship data.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class PlayerInfoPanel : AbstractPanel
	{
		[SerializeField] private Button m_CloseButton;
		[SerializeField] private Text m_Title;

		[SerializeField] private Toggle[] m_Toggles;

		[SerializeField] private PlayerInfoTab m_PlayerInfoTab;
		[SerializeField] private ShipInfoTab m_ShipInfoTab;
		[SerializeField] private SetTab m_SetTab;

		private ShipBoughtData m_ShipBoughtData;
		/// <summary>
		/// Read once at UI init; the panel does not refresh it on later opens.
		/// </summary>
		public ShipBoughtData ShipBoughtData
		{
			get { return m_ShipBoughtData; }
		}

		/// <summary>
		/// Defaults to 1 and is reread from the area data at init and in OnOpen.
		/// </summary>
		private int m_NewGameIndex = 1;
		public int NewGameIndex
		{
			get { return m_NewGameIndex; }
		}

		protected override void OnUIInit()
		{
			base.OnUIInit();

			InitData();
			InitWidgets();

			m_PlayerInfoTab.Init();
			m_ShipInfoTab.Init();
			m_SetTab.Init();

			// Listeners and tab Init must run first: turning this toggle on fires
			// OnPlayerInfoToggleClick only if it changes value, which opens the first tab.
			m_Toggles[0].isOn = true;
		}

		private void OnPlayerInfoToggleClick(bool isOn)
		{
			if (isOn)
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH));
				m_PlayerInfoTab.OnTabOpen();
			}
			else
			{
				m_PlayerInfoTab.OnTabClose();
			}
		}

		private void OnShipInfoToggleClick(bool isOn)
		{
			if (isOn)
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH));
				m_ShipInfoTab.OnTabOpen();
			}
			else
			{
				m_ShipInfoTab.OnTabClose();
			}
		}

		private void OnSetTabClick(bool isOn)
		{
			if (isOn)
			{
				TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_TABSWITCH));
				m_SetTab.OnTabOpen();
			}
			else
			{
				m_SetTab.OnTabClose();
			}
		}

		protected override void OnOpen()
		{
			base.OnOpen();

			ResetData();
		}

		private void InitData()
		{
			m_ShipBoughtData = GameDataMgr.S.GetShipBoughtData();
			m_NewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
		}
		private void InitWidgets()
		{
			m_CloseButton.onClick.AddListener(()=>
				{
					TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
					CloseSelfPanel();
				});
			// Toggle order fixes the tab mapping (0 player info, 1 ship info, 2 settings), so the
			// array needs at least three entries.
			m_Toggles[0].onValueChanged.AddListener(OnPlayerInfoToggleClick);
			m_Toggles[1].onValueChanged.AddListener(OnShipInfoToggleClick);
			m_Toggles[2].onValueChanged.AddListener(OnSetTabClick);

			ShowTitle(0);
		}

		private void ResetData()
		{
			m_NewGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
		}
		public void ShowTitle(int index)
		{
			// Indices follow the toggle order; any other index leaves the title unchanged.
			switch (index)
			{
			case 0:
				m_Title.GetComponent<AutoTranslation>().SetKey("PlayerInfoPanel_Title");
				break;
			case 1:
				m_Title.GetComponent<AutoTranslation>().SetKey("ShipHandbookPanel_Title");
				break;
			case 2:
				m_Title.GetComponent<AutoTranslation>().SetKey("SettingPanel_Title");
				break;
			}
		}

		public override BackKeyCodeResult OnBackKeyDown()
		{
			CloseSelfPanel();
			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}
	}
}
