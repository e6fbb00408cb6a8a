using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 天赋面板：天赋表的每个天赋一项，花 TP 升级
    /// </summary>
    public class TalentPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_CloseButton;

        /// <summary>
        /// One item a row of TDTalentTable, in the table's order; items past the table's rows hide.
        /// </summary>
        [SerializeField]
        private List<TalentPanelItem> m_TalentItems;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CloseButton.onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                CloseSelfPanel();
            });
            List<TDTalent> talents = TDTalentTable.dataList;
            for (int i = 0; i < m_TalentItems.Count; i++)
            {
                m_TalentItems[i].gameObject.SetActive(i < talents.Count);
                if (i < talents.Count)
                {
                    m_TalentItems[i].Init(talents[i]);
                }
            }
        }
    }
}
