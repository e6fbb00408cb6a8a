/*
 * Exposes the base class's sorting so particle effects draw above a given canvas.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 让挂着的特效绘制在指定面板之上
    /// </summary>
    public class SetEffectOrder : AutoAdjustParticleSortingOrder
    {
        public void SetCanvas(Canvas canvas)
        {
            SetParticleEffectOrder(canvas);
        }
    }
}
