using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 多语言管理：切换当前语言并通知文字刷新（目前只有英文）
    /// </summary>
    public class I18Mgr : TSingleton<I18Mgr>
    {
        /// <summary>
        /// Every language falls back to English, the only language table.
        /// </summary>
        public void SwitchLanguage(SystemLanguage language)
        {
            EventSystem.S.Send(EventID.OnLanguageTableSwitchFinish);
        }
    }
}
