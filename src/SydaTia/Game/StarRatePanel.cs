/*
 * Lets the player pick a star rating with a row of toggles. The first selected star fills every
 * star up to it and stores "HasRate". It also sends a RateStar analytics event, opens the store
 * page for the fifth star and then closes through a timer. Only that first selection counts. Back
 * plays the hide animation, whose completion closes the mask panel and this panel.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Star rate panel.
	/// </summary>
	public class StarRatePanel : AbstractAnimPanel
	{
		#region Event Handler

		#endregion
		[SerializeField]
		private Toggle[] m_StarToggles;
		[SerializeField]
		private Text m_DescribeLabel;

		bool m_IsRate = false;
		private int m_StarIndex = 0;
		[SerializeField]
		private Image m_SlideBg;
		private bool m_IsRating = false;

		protected override void OnUIInit()
		{
			for(int i = 0; i < m_StarToggles.Length; i++)
			{
				// A copy is captured because the for-loop variable is shared by every lambda and
				// would be read as its final value.
				int index = i;
				m_StarToggles[i].onValueChanged.AddListener(delegate(bool isSelect) {
					if(isSelect)
						ShowStar(index);
				});
			}
		}

		protected override void OnOpen()
		{
			base.OnOpen();
		}

		protected override void OnPanelHideComplete()
		{
			// Runs after the hide animation ends, closing the mask panel before the panel itself.
			base.OnPanelHideComplete();
			CloseDependPanel<EngineUI> (EngineUI.MaskPanel);
			CloseSelfPanel();
		}

		public override BackKeyCodeResult OnBackKeyDown()
		{
			HideSelfWithAnim();
			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}

		void ShowStar(int index)
		{
			// m_IsRate is set before the fill loop, so the onValueChanged calls that setting isOn
			// triggers return here immediately.
			if(m_IsRate)
				return;
			PlayerPrefs.SetInt("HasRate", 1);
			m_IsRate = true;
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("RateStar", index.ToString());
		
			// Turns on stars 0 through index, e.g. index 2 lights the first three.
			for (int i = 0; i <= index; i++)
			{
				m_StarToggles[i].isOn = true;
			}
			m_StarIndex = index;
			// Index 4 is the fifth star; only this rating opens the store page.
			if(m_StarIndex == 4)
			{
				Log.i ("OpenMarketRatePage");
				SocialMgr.S.OpenMarketRatePage();
			}
			// Closing is deferred through the Timer singleton with 0.6f instead of happening in
			// this handler.
			TMonoSingleton<Timer>.S.Post2Scale (delegate(int v) {
					CloseSelfPanel();
			}, 0.6f, 1);
		}

		private void OnSubmitButtonClick()
		{
			if(m_StarIndex == 4)
			{
				Log.i ("OpenMarketRatePage");
				SocialMgr.S.OpenMarketRatePage();
			}
			HideSelfWithAnim();
		}

		void OnMouseDown()
		{
			m_IsRating = true;
		}
	}
}
