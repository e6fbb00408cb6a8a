using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 海怪战斗面板：战斗动画、剩余时间倒计时和海怪血条；打开参数为动画类型、是否循环、战斗秒数
    /// </summary>
    public class FightSeaMonsterPanel : AbstractPanel
    {
        /// <summary>
        /// The panel's parts lie along the top of the screen, clear of the monster in the middle.
        /// </summary>
        private static readonly Vector2 TOP_POSITION = new Vector2(375f, 1150f);

        [SerializeField]
        private PlaySkeletonAnim m_FightAnim;
        [SerializeField]
        private Text m_CountDownText;
        [SerializeField]
        private Image m_HPBar;
        [SerializeField]
        private Text m_HPText;

        private int m_LeftSeconds;
        private int m_TimerId = -1;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_FightAnim.transform.position = TOP_POSITION;
            m_CountDownText.transform.position = TOP_POSITION + Vector2.down * 60f;
            m_HPBar.transform.position = m_HPText.transform.position = TOP_POSITION + Vector2.down * 120f;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            PlayAnimByAnimType((byte)args[0], (bool)args[1]);
            UpdateMonsterHPBar(1f);
            ResetCountDown((int)args[2]);
        }

        protected override void OnClose()
        {
            base.OnClose();
            Timer.S.Cancel(m_TimerId);
        }

        /// <summary>
        /// Counts down the seconds left to fight, once a second.
        /// </summary>
        public void ResetCountDown(int seconds)
        {
            Timer.S.Cancel(m_TimerId);
            m_LeftSeconds = seconds;
            m_CountDownText.text = DateFormatHelper.FormatTime(m_LeftSeconds);
            m_TimerId = Timer.S.Post2Really(t =>
            {
                m_LeftSeconds--;
                m_CountDownText.text = DateFormatHelper.FormatTime(m_LeftSeconds);
            }, 1f, seconds);
        }

        /// <summary>
        /// The bar and its label show the HP left (0..1).
        /// </summary>
        public void UpdateMonsterHPBar(float percent)
        {
            m_HPBar.fillAmount = percent;
            m_HPText.text = Mathf.CeilToInt(percent * 100f) + "%";
        }

        public void PlayAnimByAnimType(byte animType, bool isLoop)
        {
            m_FightAnim.PlayAnimByByte(animType, isLoop);
        }
    }
}
