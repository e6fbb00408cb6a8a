/*
 * Thin wrappers over the base class: an AnimType is played by its numeric value cast to byte, and
 * a name is played with a loop flag and a completion callback.
 */
using System;

namespace SydaTia.Game
{
    /// <summary>
    /// 按动画类型或名字播放 Spine 动画
    /// </summary>
    public class PlaySkeletonAnim : PlaySkeletonAnimBase
    {
        public void PlayAnimByType(AnimType animType, bool isLoop = false)
        {
            PlayAnimByByte((byte)animType, isLoop);
        }

        public void PlayAnim(string animName, bool isLoop, Action onComplete)
        {
            PlayAnimByName(animName, isLoop, onComplete);
        }
    }
}
