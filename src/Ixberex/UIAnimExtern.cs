using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 界面动画的扩展方法
    /// </summary>
    public static class UIAnimExtern
    {
        /// <summary>
        /// After the delay, scales the transform to each scale in turn, each over the duration.
        /// </summary>
        public static Sequence PlayPingpong(this Transform transform, float delay, float duration, params float[] scales)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(delay);
            foreach (float scale in scales)
            {
                sequence.Append(transform.DOScale(scale, duration));
            }
            return sequence;
        }
    }
}
