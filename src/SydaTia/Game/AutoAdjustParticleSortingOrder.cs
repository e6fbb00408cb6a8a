/*
 * Sets every Renderer under this object, inactive ones included, to one above the given canvas
 * order, e.g. 1020 gives 1021. A later change to the canvas order is not followed.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 让子物体中的粒子特效绘制在所在面板之上
    /// </summary>
    public class AutoAdjustParticleSortingOrder : MonoBehaviour
    {
        public void SetParticleEffectOrder(Canvas canvas)
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingOrder = canvas.sortingOrder + 1;
            }
        }
    }
}
