using UnityEngine;
using DG.Tweening;

namespace Ixberex
{
    /// <summary>
    /// RightToLeft is 0, so it is the default direction.
    /// </summary>
    public enum FlipMode
    {
        /// <summary>
        /// 从右到左翻页
        /// </summary>
        RightToLeft,
        /// <summary>
        /// 从左到右翻页
        /// </summary>
        LeftToRight
    }
}
