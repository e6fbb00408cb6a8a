/*
 * Shows the text given as the first open argument and closes itself two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// 浮动提示面板：显示文字，一段时间后自动关闭；再次显示时重新计时
    /// </summary>
    public class FloatMessagePanel : AbstractPanel
    {
        private const float SHOW_TIME = 2f;

        [SerializeField]
        private Text m_MessageText;

        private int m_TimerId = -1;

        protected override void OnPanelOpen(params object[] args)
        {
            m_MessageText.text = (string)args[0];
            // Cancelling first makes a repeated message restart the two seconds instead of closing
            // early.
            Timer.S.Cancel(m_TimerId);
            m_TimerId = Timer.S.Post2Really(t => CloseSelfPanel(), SHOW_TIME);
        }

        protected override void OnClose()
        {
            Timer.S.Cancel(m_TimerId);
        }
    }
}
