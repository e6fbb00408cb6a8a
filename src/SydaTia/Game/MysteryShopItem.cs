/*
 * Runs one mystery-box slot: after two successful rewarded ads it unlocks an acquire button, and
 * acquiring plays the box-opening Spine animation and shows the slot's single reward. Reaching two
 * ads also raises the parent MysteryShopPanel's ship or harbor boost flag when the item is such a
 * boost, which the panel reads on close. DoAnim lets the panel play the opening animation for all
 * slots at once without a per-slot reward popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// 单个宝箱购买组件
	/// </summary>
	public class MysteryShopItem : MonoBehaviour
	{
		/// <summary>
		/// 按钮
		/// </summary>
		[SerializeField] private Button m_WatchADButton;
		[SerializeField] private Button m_AcquireButton;
		[SerializeField] private Text m_ProcessLabel;

		/// <summary>
		/// 特效
		/// </summary>
		[SerializeField] private AutoAdjustParticleSortingOrder m_AuotoAdiustOrder;
		[SerializeField] private AutoAdjustSortingOrder m_AutoAdjustUIOrder;
		[SerializeField] private SkeletonGraphic m_SkeleGraphic;

		/// <summary>
		/// 是否可以领取标志位
		/// </summary>
		private bool m_CanAcquire;

		/// <summary>
		/// 是否领取奖励
		/// </summary>
		private bool m_IsAcquired;

		/// <summary>
		/// 次数控制
		/// </summary>
		private int m_Count;

		/// <summary>
		/// 奖励
		/// </summary>
		private RewardItem m_Item;

		/// <summary>
		/// 父面板
		/// </summary>
		private MysteryShopPanel m_Panel;

		/// <summary>
		/// Last count written to the label; it starts at -1 so the first successful ad always
		/// refreshes it.
		/// </summary>
		private int m_ShowCount = -1;

		/// <summary>
		/// 初始化物体
		/// </summary>
		/// <param name="item"></param>
		/// <param name="canvas"></param>
		/// <param name="panel"></param>
		public void InitItemView(RewardItem item, Canvas canvas, MysteryShopPanel panel)
		{
			m_Item = item;
			m_Panel = panel;

			// Effect and UI canvases are sorted relative to the panel canvas so they draw above
			// it; each helper is optional.
			if (m_AuotoAdiustOrder != null) {
				m_AuotoAdiustOrder.SetParticleEffectOrder(canvas); 
			}

			if (m_AutoAdjustUIOrder != null) {
				m_AutoAdjustUIOrder.SortingOrder(canvas);
			}

			if(m_SkeleGraphic != null)
			{
				m_SkeleGraphic.AnimationState.SetAnimation(0, "bx_jz", true);
			}

			m_AcquireButton.onClick.AddListener(DoOpenBox );
			m_WatchADButton.onClick.AddListener(()=>
			{
				bool  isReady = AdsMgrExtend.S.CheckAdsIsReady();
				if(isReady)
				{
					AdDisplayer.Builder()
						.SetPlacementID("ShopReward")
						.SetOnAdShowResultCallback(OnShopAdShowResult)
						.Show("MysteryShopItem");
				}
			});
		}

		/// <summary>
		/// 播放动画
		/// 领取激励,生成最终领取面板
		/// </summary>
		private void DoOpenBox()
		{
			// One claim per slot; DoAnim also sets this flag, so after the whole pack is taken the
			// slot's own button does nothing.
			if (m_IsAcquired)
			{
				Log.i("ShopItem is alreary Acquire");
				return;
			}

			List<RewardItem> itemList = new List<RewardItem>();
			itemList.Add(m_Item);
			m_SkeleGraphic.AnimationState.SetAnimation(0, "bx_open", false);
			m_IsAcquired = true;
			// Delays by 0.8 for the opening animation before showing the reward popup and
			// switching to the looping animation.
			Timer.S.Post2Scale((v)=>
				{
					UIMgr.S.OpenPanel(UIID.PopRewardPanel,itemList);
					m_SkeleGraphic.AnimationState.SetAnimation(0, "bx_goon", true);
				},0.8f);

			m_AcquireButton.gameObject.SetActive(false);
		}

		public void DoAnim()
		{
			m_SkeleGraphic.AnimationState.SetAnimation(0, "bx_open", false);
			m_IsAcquired = true;
			Timer.S.Post2Scale((v)=>
				{
					m_SkeleGraphic.AnimationState.SetAnimation(0, "bx_goon", true);
				},0.8f);
		}


		/// <summary>
		/// 广告回调
		/// </summary>
		/// <param name="isShowSuccess"></param>
		/// <param name="isRewardSuccess"></param>
		/// <param name="rewardID"></param>
		private void OnShopAdShowResult(bool isShowSuccess, bool isRewardSuccess, string rewardID)
		{
			if(isShowSuccess && isRewardSuccess)
			{
				//播放效果，改字
				m_Count++;

				// Progress reads like "1/2". At 2 the box idles, the boost flag for the matching
				// item type is set, and the ad button gives way to the acquire button; other item
				// types set no flag.
				if(m_Count != m_ShowCount)
				{
					m_ShowCount = m_Count;
					m_ProcessLabel.text = string.Format("{0}/2",m_Count);
					if(m_ShowCount == 2)
					{
						if(m_SkeleGraphic != null)
						{
							m_SkeleGraphic.AnimationState.SetAnimation(0, "bx_idle", true);
						}

						switch(m_Item.itemType)
						{
						case PlayerCoinRewardTrail.RewardType.ShipBoost:
							m_Panel.m_ShipBoost = true;
							break;
						case PlayerCoinRewardTrail.RewardType.HarborBoost:
							m_Panel.m_IslandBoost = true;
							break;
						}
						m_WatchADButton.gameObject.SetActive(false);
						m_AcquireButton.gameObject.SetActive(true);

					}
				}
			}
		}
	}
}
