/*
 * Initialises its body once, then passes each open's harbor id and unlocked flag to it.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 码头解锁面板：承载码头面板主体，打开时传入码头 id 和是否已解锁
    /// </summary>
    public class UnlockHarborPanel : AbstractPanel
    {
        [SerializeField]
        private UnlockHarborPanelBody m_Body;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Body.Init();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // args[0] must be a boxed int and args[1] a boxed bool, or unboxing throws
            // InvalidCastException.
            m_Body.Show((int)args[0], (bool)args[1]);
        }
    }
}
