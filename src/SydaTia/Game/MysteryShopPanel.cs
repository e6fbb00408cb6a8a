/*
 * Shows a row of MysteryShopItem slots filled from MysteryShopMgr each time the panel opens. It
 * also offers a pack deal where three successful rewarded ads unlock claiming every slot at once.
 * Both the individual slots and the pack raise the public ship and harbor boost flags, which are
 * cleared on open and read when the panel closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;


namespace SydaTia.Game
{
	/// <summary>
	/// 广告页面 黑盒界面
	/// </summary>
	public class MysteryShopPanel : AbstractPanel
	{
		/// <summary>
		/// 关闭按钮
		/// </summary>
		[SerializeField] private Button m_CloseButton;

		[SerializeField] private MysteryShopItem[] m_ItemArray;

		[SerializeField] private Button m_GetPackButton;

		[SerializeField] private Text m_ProcessLabel;

		[SerializeField] private Button m_AcquirePackButton;

		/// <summary>
		/// 生成以后的黑盒奖励列表
		/// </summary>
		private List<RewardItem> m_ItemList = new List<RewardItem>();

		private int m_Count;

		private bool m_CanAcquire;

		private bool m_IsAcquired;

		/// <summary>
		/// 是否双倍加成
		/// </summary>
		[HideInInspector] public bool m_ShipBoost;
		[HideInInspector] public bool m_IslandBoost;

		private int m_ShowCount = -1;

		protected override void OnPanelOpen(params object[] args)
		{
			m_ShipBoost = false;
			m_IslandBoost = false;
			m_IsAcquired = false;
			m_CanAcquire = false;

			m_ItemList = MysteryShopMgr.S.PrepareItemForShow();
			InitPanel();
		}

		/// <summary>
		/// 初始化界面内容
		/// </summary>
		private void InitPanel()
		{
			// The slot array and item list must match one-to-one; any size mismatch closes the
			// panel instead of showing a partial set.
			if (m_ItemList.Count != m_ItemArray.Length)
			{
				CloseSelfPanel();
				return;
			}

			// Each slot sorts its effects relative to this panel's canvas.
			var canvas = GetComponent<Canvas>();
			for (int i = 0; i < m_ItemArray.Length; ++i)
			{
				m_ItemArray[i].InitItemView(m_ItemList[i], canvas,this);
			}
		}

		protected override void OnUIInit()
		{
			m_GetPackButton.onClick.AddListener(OnGetpackButtonClick);
			m_AcquirePackButton.onClick.AddListener(OnAcquireButtonClick);
			m_CloseButton.onClick.AddListener(CloseSelfPanel);
		}

		private void OnAcquireButtonClick()
		{
			// A pack is claimed once per open; the flag is reset in OnPanelOpen.
			if (m_IsAcquired)
			{
				return;
			}

			for(int i = 0; i < m_ItemArray.Length;i++)
			{
				m_ItemArray[i].DoAnim();
			}

			// Matches the slot timing: the popup with the whole list opens 0.8 after all boxes
			// start opening.
			Timer.S.Post2Scale((v)=>
				{
					UIMgr.S.OpenPanel(UIID.PopRewardPanel,m_ItemList);
				},0.8f);
			m_IsAcquired = true;
		}

		private void OnGetpackButtonClick()
		{

			bool isReady = AdsMgrExtend.S.AdsIsReadyByName("MysteryShopPanelPack");
			if (isReady)
			{
				AdDisplayer.Builder()
					.SetPlacementID("ShopReward")
					.SetOnAdShowResultCallback(OnGetPackAdShowCallBack)
					.Show("MysteryShopPanelPack");
			}
		}

		private void OnGetPackAdShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				// Only a shown and rewarded ad advances the counter; failures change nothing.
				m_Count++;
				RefreshUI();
			}
		}

		private void RefreshUI()
		{
			// Progress reads like "2/3"; the third ad swaps the watch button for the acquire
			// button and sets boost flags for every boost item in the list.
			if(m_Count != m_ShowCount)
			{
				m_ShowCount = m_Count;
				m_ProcessLabel.text = string.Format("{0}/3",m_Count);
				if(m_ShowCount == 3)
				{
					m_AcquirePackButton.gameObject.SetActive(true);
					m_GetPackButton.gameObject.SetActive(false);
					SetAllGetState();
					m_CanAcquire = true;
				}
			}
		}

		private void SetAllGetState()
		{
			for(int i = 0; i < m_ItemList.Count; i++)
			{
				switch(m_ItemList[i].itemType)
				{
				case PlayerCoinRewardTrail.RewardType.ShipBoost:
					m_ShipBoost = true;
					break;
				case PlayerCoinRewardTrail.RewardType.HarborBoost:
					m_IslandBoost = true;
					break;
				}
			}
		}

		protected override void OnClose()
		{
			// Opens the booster panel for ships, islands or both, depending on which boosts were earned;
			// with neither, nothing opens.
			if(m_ShipBoost && !m_IslandBoost)
			{
				UIMgr.S.OpenPanel(UIID.ShowBoosterPanel,(int)BoostType.ShipBoost);
			}else if(m_IslandBoost && !m_ShipBoost){
				UIMgr.S.OpenPanel(UIID.ShowBoosterPanel,(int)BoostType.HarborBoost);
			}else if(m_IslandBoost && m_ShipBoost){
				UIMgr.S.OpenPanel(UIID.ShowBoosterPanel,(int)BoostType.BothBoost);
			}
		}
	}
}
