/*
 * Puts this object's Canvas m_DeltaOrder above a reference canvas: reference 10 with the default 6
 * gives 16.
 */
using UnityEngine;

namespace SydaTia.Game
{
	public class AutoAdjustSortingOrder : MonoBehaviour
	{
		[SerializeField] private Canvas m_Canvas;

		[SerializeField] private int m_DeltaOrder = 6;

		public void SortingOrder(Canvas canvas)
		{
			m_Canvas = GetComponent<Canvas>();
			int order = canvas.sortingOrder;

			m_Canvas.sortingOrder = order + m_DeltaOrder;
		}
	}
}
