/*
 * Plays a one-shot booster animation chosen by the boost type passed as the first open argument,
 * and closes the panel when it ends.
 */
using SydaTia.Game;
using Ixberex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShowBoosterPanel : AbstractPanel
    {
        [SerializeField]
        PlaySkeletonAnim m_Anim;
        int m_Type;


        protected override void OnPanelOpen(params object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return;
            }

            // The first argument is unboxed as int. An open with no arguments returns early and
            // plays no animation.
            m_Type = (int)args[0];

            ShowAnim(m_Type);

        }

        void ShowAnim(int Type)
        {
            if (Type == (int)BoostType.HarborBoost)
            {
                m_Anim.PlayAnim("boost", false, CloseSelfPanel);
            }
            else if (Type == (int)BoostType.ShipBoost)
            {
                m_Anim.PlayAnim("speed", false,CloseSelfPanel);
            }
            else if (Type == (int)BoostType.BothBoost)
            {
                StartCoroutine(DoPlayAnim());
            }
        }

        /// <summary>
        /// For both boosts, speed plays with no completion callback; after 1.1 seconds boost plays,
        /// and its completion closes the panel.
        /// </summary>
        IEnumerator DoPlayAnim()
        {
            m_Anim.PlayAnim("speed", false,null);
            yield return new WaitForSeconds(1.1f);
            m_Anim.PlayAnim("boost", false, CloseSelfPanel);
        }

        void OnAnimComplete(int v)
        {
            CloseSelfPanel();
        }
    }
}
