/*
 * Lays out the top bar at fixed positions once, then keeps its texts and experience bar in step
 * with the player data. OnUIInit places the icons and texts. OnPanelOpen subscribes every
 * currency, experience and level event to one handler, and each event rereads all values through
 * Refresh instead of applying the change that it carries.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 顶部面板：金币、钻石、等级（及经验进度）和 TP，随对应事件刷新
    /// </summary>
    public class TopPanel : AbstractPanel
    {
        private static readonly Vector2 COIN_POSITION = new Vector2(120f, 1290f);
        private static readonly Vector2 DIAMOND_POSITION = new Vector2(330f, 1290f);
        private static readonly Vector2 LEVEL_POSITION = new Vector2(540f, 1290f);
        private static readonly Vector2 TP_POSITION = new Vector2(690f, 1290f);
        /// <summary>
        /// Each count sits 80 units to the right of its icon, so the gold text lands at (200,
        /// 1290).
        /// </summary>
        private static readonly Vector2 COUNT_OFFSET = new Vector2(80f, 0f);

        [SerializeField]
        private Text m_GoldText;
        [SerializeField]
        private Text m_DiamondText;
        [SerializeField]
        private Text m_LevelText;
        [SerializeField]
        private Text m_TPText;
        [SerializeField]
        private Image m_ExpBar;
        [SerializeField]
        private Transform m_CoinIcon;
        [SerializeField]
        private Transform m_DiamondIcon;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CoinIcon.position = COIN_POSITION;
            m_DiamondIcon.position = DIAMOND_POSITION;
            // The whole bar lies along the top, clear of the screen centre where a fought monster is.
            m_GoldText.transform.position = COIN_POSITION + COUNT_OFFSET;
            m_DiamondText.transform.position = DIAMOND_POSITION + COUNT_OFFSET;
            // The level text and the experience bar share LEVEL_POSITION. The TP text takes
            // TP_POSITION directly, with no icon beside it.
            m_LevelText.transform.position = m_ExpBar.transform.position = LEVEL_POSITION;
            m_TPText.transform.position = TP_POSITION;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            RegisterEvent(EventID.OnAddGoldCount, OnDataChanged);
            RegisterEvent(EventID.OnAddDiamondCount, OnDataChanged);
            RegisterEvent(EventID.OnAddExp, OnDataChanged);
            RegisterEvent(EventID.PlayerUpgrade, OnDataChanged);
            RegisterEvent(EventID.OnAddTPCount, OnDataChanged);
            Refresh();
        }

        /// <summary>
        /// Returns the coin icon's current world position, which OnUIInit set to COIN_POSITION, as
        /// the end point of a coin-gain effect.
        /// </summary>
        public Vector3 GetCoinAddEffEndPos()
        {
            return m_CoinIcon.position;
        }

        public Vector3 GetDiamondAddEffEndPos()
        {
            return m_DiamondIcon.position;
        }

        private void OnDataChanged(int key, params object[] param)
        {
            Refresh();
        }

        private void Refresh()
        {
            PlayerInfoData player = GameDataMgr.S.GetPlayerInfoData();
            // Gold goes through DigitMgr's display formatting, while diamonds and TP are shown as
            // plain integers.
            m_GoldText.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(player.GetGoldCount());
            m_DiamondText.text = player.m_DiamondCount.ToString();
            m_LevelText.text = "Lv." + player.Level;
            m_TPText.text = GameDataMgr.S.GetTalentData().m_TPCount.ToString();
            // The float cast makes this a fractional division: with 30 current experience and 120
            // needed for the level, fillAmount is 0.25.
            m_ExpBar.fillAmount = (float)player.m_CurExp / player.GetUpgradeExp(player.Level);
        }
    }
}
