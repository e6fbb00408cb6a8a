/*
 * Plays a monster's death and movement visuals. Both tween the object a fixed distance toward the
 * world centre over one second and then invoke the given callback. The death version also fires
 * the animator trigger, so Init must have run first to cache the Animator.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace SydaTia.Game
{
    public class MonsterView : EntityView
    {
        #region Parameters

        private Animator m_Animator;

        #endregion

        #region Public Methods

        public void Init()
        {
            m_Animator = GetComponentInChildren<Animator>();
        }

        public void PlayerIdleAnim()
        {
            
        }

        public void PlayDeadAnim(Action callback)
        {
            m_Animator.SetTrigger("IsDead");

            Vector3 worldCenterPos = WorldController.S.transform.position;
            Vector3 toCenterDir = worldCenterPos - transform.position;
            // SetRelative makes this an offset: the monster sinks 3 units toward the world center
            // from where it is.
            transform.DOMove(toCenterDir.normalized * 3f, 1f).SetRelative().OnComplete(() => { callback(); });
        }


        public void PlayMoveAnim(Action callback)
        {
            Vector3 worldCenterPos = WorldController.S.transform.position;
            Vector3 toCenterDir = worldCenterPos - transform.position;
            // Same relative sink as the death tween, but 2 units and without an animator trigger.
            transform.DOMove(toCenterDir.normalized * 2f, 1f).SetRelative().OnComplete(() => { callback(); });
        }

        #endregion

    }
}
