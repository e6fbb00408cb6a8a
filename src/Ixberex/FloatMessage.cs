/*
 * Shows a short text by opening the float message panel on top, passing the text as its argument.
 */
namespace Ixberex
{
    /// <summary>
    /// 浮动提示：在屏幕上短暂显示一行文字
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(EngineUI.FloatMessagePanel, null, msg);
        }
    }
}
