/*
 * Animates a garbage-bin skeleton that loops Anim1 by default. It plays another animation only
 * between the OnBeginMoveShipIcon and OnEndMoveShipIcon events, which are registered in Awake and
 * removed in OnDestroy. Pointer enter asks for Anim2 and pointer exit asks for Anim1. A recycled
 * ship sends the bin back to Anim1, and other scripts can start its particle effect.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class GarbageSkeletonAnim : PlaySkeletonAnim
    {
        /// <summary>
        /// 船长船移过来?
        /// </summary>
        bool m_IsMoveShipIcon = false;

        [SerializeField]
        ParticleSystem m_particalSystem;

        public override void Awake()
        {
            base.Awake();
            EventSystem.S.Register(EventID.OnBeginMoveShipIcon, HandleEvent);
            EventSystem.S.Register(EventID.OnEndMoveShipIcon, HandleEvent);
            EventSystem.S.Register(EventID.OnShipBeRecycled, HandleEvent);
        }

        void Start()
        {
            PlayAnimByType(AnimType.Anim1,true);
        }

        /// <summary>
        /// 外部脚本调用，播放垃圾桶粒子
        /// </summary>
        public void PlayGarbegePartical()
        {
            m_particalSystem.Play();
        }

        /// <summary>
        /// 外部脚本调用
        /// </summary>
        /// <param name="animType"></param>
        public void PlayAnim(AnimType animType)
        {
            // The requested animation plays only while the move flag is set. Otherwise every call
            // loops Anim1, so hovering when no ship icon is moving changes nothing.
            if (m_IsMoveShipIcon)
            {
                PlayAnimByType(animType,true);
            }
            else
            {
                PlayAnimByType(AnimType.Anim1,true);
            }
        }

        public void OnPointerEnter()
        {
            PlayAnim(AnimType.Anim2);
        }

        public void OnPointerExit()
        {
            PlayAnim(AnimType.Anim1);
        }


        void HandleEvent(int eventId, params object[] param)
        {
            switch ((EventID)eventId)
            {
                case EventID.OnBeginMoveShipIcon:
                    m_IsMoveShipIcon = true;
                    break;
                case EventID.OnEndMoveShipIcon:
                    m_IsMoveShipIcon = false;
                    break;
                case EventID.OnShipBeRecycled:
                    // Recycling goes through OnPointerExit, which plays Anim1 whatever the flag's
                    // value is.
                    OnPointerExit();
                    break;
            }

        }

        void OnDestroy()
        {
            EventSystem.S.UnRegister(EventID.OnBeginMoveShipIcon, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnEndMoveShipIcon, HandleEvent);
            EventSystem.S.UnRegister(EventID.OnShipBeRecycled, HandleEvent);
        }
    }
}
