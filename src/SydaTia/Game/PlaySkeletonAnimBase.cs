using System;
using Spine.Unity;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 播放同一物体上 Spine 动画的基类
    /// </summary>
    public class PlaySkeletonAnimBase : MonoBehaviour
    {
        protected SkeletonGraphic m_SkeletonGraphic;

        public virtual void Awake()
        {
            m_SkeletonGraphic = GetComponent<SkeletonGraphic>();
        }

        /// <summary>
        /// onComplete runs when the animation (or each loop of it) ends.
        /// </summary>
        public void PlayAnimByName(string animName, bool isLoop, Action onComplete = null)
        {
            Spine.TrackEntry entry = m_SkeletonGraphic.AnimationState.SetAnimation(0, animName, isLoop);
            if (onComplete != null)
            {
                entry.Complete += e => onComplete();
            }
        }

        /// <summary>
        /// The animation named after the AnimType of that value.
        /// </summary>
        public virtual void PlayAnimByByte(byte byteAnimType, bool isLoop)
        {
            PlayAnimByName(((AnimType)byteAnimType).ToString(), isLoop);
        }
    }
}
