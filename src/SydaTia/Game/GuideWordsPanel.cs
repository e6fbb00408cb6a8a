/*
 * Panel that shows one guide step's text, looked up by language key, and moves the guide on when
 * the full-screen mask button is clicked.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导文字面板：显示引导一步的文字，点击任意处继续
    /// </summary>
    public class GuideWordsPanel : AbstractPanel
    {
        [SerializeField]
        private Text m_Words;
        [SerializeField]
        private Button m_GuideMask;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            // Any click on the mask advances the guide, not only a click on the text.
            m_GuideMask.onClick.AddListener(() => TMonoSingleton<GuideMgr>.S.NextStep());
        }

        /// <summary>
        /// Opened with the words' language key.
        /// </summary>
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // The first argument must be a string key; opening the panel without arguments throws.
            m_Words.text = TDLanguageTable.Get((string)args[0]);
        }
    }
}
