using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 引擎UI的ID，方便管理
    /// </summary>
    public enum EngineUI
    {
        /// <summary>
        /// Engine ids start at 100000 to stay clear of the game's byte-sized UIID values, which
        /// begin at 0.
        /// </summary>
        Engine = 100000,

        // Message panel
        FloatMessagePanel = 100001,     //浮动信息提示
        LightMessagePanel = 100002,     //显示在屏幕中央的亮色提示
        MsgBoxPanel = 100003,           //MessageBox面板
        TransitionPanel = 100004,       //过场UI面板
        HighlightMaskPanel = 100005,    //高亮遮罩面板
        GuideHandPanel = 100006,        //通用手指面板
        GuidePanel = 100007,            //通用引导UI面板
        MaskPanel = 100008,             //通用遮罩面板
        ColorFadeTransition = 100009,   //通用屏幕透明度渐变过场
        ExitPanel = 100010,             //退出面板

        RatePanel = 100011,            // 评价面板
    }
}
