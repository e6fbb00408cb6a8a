/*
 * Finds the open TopPanel by searching the scene on every call, and gives null when none is
 * active.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 顶部面板（金币、钻石、等级、TP）的访问入口
    /// </summary>
    public class TopUIPanelMgr : TSingleton<TopUIPanelMgr>
    {
        public TopPanel GetTopUIPanel()
        {
            return Object.FindObjectOfType<TopPanel>();
        }
    }
}
