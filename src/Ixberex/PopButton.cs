/*
 * While enabled, makes each click on the Button pop the object: it scales to 1.1 and back to 1,
 * taking 0.1 seconds each way.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// 按钮的弹跳效果：启用时，点击按钮会让它放大再弹回
    /// </summary>
    public class PopButton : MonoBehaviour
    {
        private void OnEnable()
        {
            GetComponent<Button>().onClick.AddListener(Pop);
        }

        private void OnDisable()
        {
            GetComponent<Button>().onClick.RemoveListener(Pop);
        }

        private void Pop()
        {
            // Killing any running tween and resetting the scale lets rapid clicks restart the pop
            // from normal size.
            transform.DOKill();
            transform.localScale = Vector3.one;
            DOTween.Sequence().Append(transform.DOScale(1.1f, 0.1f)).Append(transform.DOScale(1f, 0.1f));
        }
    }
}
