/*
 * Shrinks a panel out of view. Each opening resets the scale to one. HideSelfWithAnim tweens the
 * scale to zero over 0.2 seconds and then calls OnPanelHideComplete, which subclasses override.
 */
using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 带隐藏动画的面板：HideSelfWithAnim 播放缩小动画，结束后调用 OnPanelHideComplete
    /// </summary>
    public class AbstractAnimPanel : AbstractPanel
    {
        private const float HIDE_ANIM_TIME = 0.2f;

        protected override void OnOpen()
        {
            base.OnOpen();
            // This undoes the zero scale that an earlier hide left behind.
            transform.localScale = Vector3.one;
        }

        public void HideSelfWithAnim()
        {
            transform.DOKill();
            transform.DOScale(0f, HIDE_ANIM_TIME).OnComplete(OnPanelHideComplete);
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }
}
