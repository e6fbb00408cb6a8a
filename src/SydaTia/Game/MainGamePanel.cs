using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 主游戏界面：合并面板的格子（由数据决定个数）、回收站，以及打开各功能面板的按钮
    /// </summary>
    public class MainGamePanel : AbstractPanel
    {
        private const int BOARD_COLUMNS = 4;
        private const float SLOT_SIZE = 120f;
        private const float SLOT_SPACING = 10f;

        /// <summary>
        /// Where the board's top-left slot and the bin lie on the screen.
        /// </summary>
        private static readonly Vector2 BOARD_TOP_LEFT = new Vector2(180f, 430f);
        private static readonly Vector2 BIN_POSITION = new Vector2(660f, 560f);
        private static readonly Vector2 TOOL_BUFF_POSITION = new Vector2(690f, 900f);
        private static readonly Vector2 LEFT_BUTTONS_POSITION = new Vector2(60f, 900f);
        private static readonly Vector2 UNLOCK_WORLD_POSITION = new Vector2(375f, 1000f);

        /// <summary>
        /// The buttons that open panels lie in a row along the bottom, this far apart.
        /// </summary>
        private static readonly Vector2 BUTTON_ROW_START = new Vector2(100f, 100f);
        private const float BUTTON_SPACING = 150f;

        [SerializeField]
        private GarbageSkeletonAnim m_GarbageSkeleton;
        [SerializeField]
        private GamePanelRightToolBuffCtrl m_RightToolBuffCtrl;
        [SerializeField]
        private GamePanelLeftBtnMgr m_LeftBtnMgr;
        [SerializeField]
        private Button m_BuyShipBtn;
        [SerializeField]
        private Button m_ShopBtn;
        [SerializeField]
        private Button m_PlayerInfoBtn;
        [SerializeField]
        private Button m_ShareBtn;
        [SerializeField]
        private Button m_TalentBtn;
        [SerializeField]
        private Button m_UnlockWorldBtn;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            BuildBoard();
            m_GarbageSkeleton.name = "GarbageSkeleton";
            m_GarbageSkeleton.transform.position = BIN_POSITION;
            m_RightToolBuffCtrl.transform.position = TOOL_BUFF_POSITION;
            m_LeftBtnMgr.transform.position = LEFT_BUTTONS_POSITION;
            // The monster button, with its countdown label on it, shows only while a monster is out;
            // the mystery shop's button carries its countdown the same way.
            m_LeftBtnMgr.transform.Find("m_TxtGuaiWu").SetParent(m_LeftBtnMgr.transform.Find("m_GuaiWuBtn"));
            m_LeftBtnMgr.transform.Find("m_MysteryLabel").SetParent(m_LeftBtnMgr.transform.Find("m_MysteryShopBtn"));
            m_LeftBtnMgr.SetGuaiWuBtnActive(false);
            // The world is built before this panel opens: the button starts as HarborMgr left it.
            m_UnlockWorldBtn.transform.position = UNLOCK_WORLD_POSITION;
            m_UnlockWorldBtn.gameObject.SetActive(TMonoSingleton<HarborMgr>.S.IsAllHarborUnlocked());
            m_UnlockWorldBtn.onClick.AddListener(() =>
            {
                m_UnlockWorldBtn.gameObject.SetActive(false);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.WorldUnlockPanel);
            });
            Button[] row = { m_BuyShipBtn, m_ShopBtn, m_PlayerInfoBtn, m_ShareBtn, m_TalentBtn };
            UIID[] opens = { UIID.BuyShipPanel, UIID.ShopPanel, UIID.PlayerInfoPanel, UIID.SharePanel, UIID.TalentPanel };
            for (int i = 0; i < row.Length; i++)
            {
                UIID panel = opens[i];
                row[i].transform.position = BUTTON_ROW_START + Vector2.right * BUTTON_SPACING * i;
                row[i].onClick.AddListener(() =>
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                    TMonoSingleton<UIMgr>.S.OpenPanel(panel);
                });
            }
            RegisterEvent(EventID.OnUnlockWorldBtnPop, OnUnlockWorldBtnPop);
        }

        /// <summary>
        /// Every harbor of the world is unlocked, or the world unlock panel was closed without
        /// unlocking: a button offers it again.
        /// </summary>
        private void OnUnlockWorldBtnPop(int key, params object[] param)
        {
            m_UnlockWorldBtn.gameObject.SetActive((bool)param[0]);
        }

        /// <summary>
        /// One slot a place on the board, in rows from the top left; the board's manager takes
        /// them once they are all there.
        /// </summary>
        private void BuildBoard()
        {
            GameObject board = new GameObject("MergeBoard", typeof(RectTransform));
            board.transform.SetParent(transform, false);
            board.transform.position = Vector3.zero;
            int count = TDGlobalConfigTable.GetMergeSlotCount();
            GameObject slotPrefab = Resources.Load<GameObject>("ShipMergeBtnContainer");
            for (int i = 0; i < count; i++)
            {
                GameObject slot = Instantiate(slotPrefab, board.transform);
                slot.name = "Slot" + i;
                RectTransform rect = slot.GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(SLOT_SIZE, SLOT_SIZE);
                float step = SLOT_SIZE + SLOT_SPACING;
                rect.position = BOARD_TOP_LEFT + new Vector2(i % BOARD_COLUMNS * step, -(i / BOARD_COLUMNS) * step);
                slot.GetComponent<ShipMergeBtnContainer>().m_Index = i;
            }
            board.AddComponent<ShipMergeBtnContainerMgr>();
            board.AddComponent<MysteryShipReceiver>();
        }
    }
}
