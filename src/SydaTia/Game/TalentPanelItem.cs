using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 天赋面板的一项：天赋名、等级/最大等级、下一级的 TP 花费；按钮花 TP 升一级
    /// </summary>
    public class TalentPanelItem : MonoBehaviour
    {
        [SerializeField]
        private Text m_NameText;
        [SerializeField]
        private Text m_LevelText;
        [SerializeField]
        private Text m_CostText;
        [SerializeField]
        private Button m_UpgradeBtn;

        private TDTalent m_Talent;

        public void Init(TDTalent talent)
        {
            m_Talent = talent;
            m_NameText.GetComponent<AutoTranslation>().SetKey("TalentName_" + talent.id);
            m_UpgradeBtn.onClick.AddListener(OnUpgradeClick);
            UpdateUI();
        }

        /// <summary>
        /// Level n goes to n + 1 for talentCost[n], so an unlearned talent shows the first cost;
        /// at the max level no cost shows.
        /// </summary>
        private void UpdateUI()
        {
            int level = GameDataMgr.S.GetTalentData().GetTalentLevel(m_Talent.id);
            m_LevelText.text = string.Format("{0}/{1}", level, m_Talent.talentMaxLv);
            m_CostText.text = level < m_Talent.talentMaxLv ? m_Talent.talentCost[level].ToString() : string.Empty;
        }

        /// <summary>
        /// The cost is sent negated so the shared add-TP event spends it, then the level is added
        /// with the level it reaches. Too few TP only say so; the max level does nothing.
        /// </summary>
        private void OnUpgradeClick()
        {
            int level = GameDataMgr.S.GetTalentData().GetTalentLevel(m_Talent.id);
            if (level >= m_Talent.talentMaxLv)
            {
                return;
            }
            int cost = m_Talent.talentCost[level];
            if (GameDataMgr.S.GetTalentData().m_TPCount < cost)
            {
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("TalentPanel_TPLack"));
                return;
            }
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, -cost);
            TSingleton<EventSystem>.S.Send(EventID.OnAddTalentLevel, m_Talent.id, level + 1);
            UpdateUI();
        }
    }
}
