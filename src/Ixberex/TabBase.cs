/*
 * The tab hooks have empty bodies, so a tab overrides only the ones it needs.
 */
using System;

namespace Ixberex
{
    /// <summary>
    /// 面板中的页签：Init 在面板初始化时调用一次，OnTabOpen/OnTabClose 在切换时调用，OnPanelClose 在面板关闭时调用
    /// </summary>
    [Serializable]
    public class TabBase
    {
        public virtual void Init()
        {
        }

        public virtual void OnTabOpen()
        {
        }

        public virtual void OnTabClose()
        {
        }

        public virtual void OnPanelClose()
        {
        }
    }
}
