using Ixberex;
using UnityEngine;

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

        [SerializeField]
        private GarbageSkeletonAnim m_GarbageSkeleton;
        [SerializeField]
        private GamePanelRightToolBuffCtrl m_RightToolBuffCtrl;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            BuildBoard();
            m_GarbageSkeleton.name = "GarbageSkeleton";
            m_GarbageSkeleton.transform.position = BIN_POSITION;
            m_RightToolBuffCtrl.transform.position = TOOL_BUFF_POSITION;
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
        }
    }
}
