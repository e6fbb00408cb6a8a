/*
 * Shows a list of rows by copying a cell template into the content, placing the copies end to end
 * along one axis, and calling a renderer for each. SetDataCount is the entry point: it grows the
 * cell pool, sizes the content from GetContentSize, then places and renders each visible cell.
 * GetItemSize and GetContentSize are virtual so a list can give its rows different sizes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 简单列表：按数据数量从格子模板复制出格子，依次排列，并交给渲染回调填充内容
    /// </summary>
    public class USimpleListView : MonoBehaviour
    {
        [SerializeField]
        private UListItemView m_CellTemplate;
        [SerializeField]
        private RectTransform m_Content;

        public Layout layout = Layout.Vertical;
        public Vector2 spacing = Vector2.zero;
        public bool autoAdjustPosition;

        private Action<Transform, int> m_CellRenderer;
        /// <summary>
        /// Cells are only ever added; extra ones stay hidden for later, larger counts.
        /// </summary>
        private readonly List<UListItemView> m_Cells = new List<UListItemView>();
        private int m_Count;

        public int lstCount
        {
            get { return m_Count; }
        }

        public Vector2 scrollRectSize
        {
            // Requires a RectTransform on this object.
            get { return ((RectTransform)transform).sizeDelta; }
        }

        public void SetCellRenderer(Action<Transform, int> renderer)
        {
            m_CellRenderer = renderer;
        }

        public virtual Vector2 GetItemSize(int index)
        {
            return ((RectTransform)m_CellTemplate.transform).sizeDelta;
        }

        public virtual Vector2 GetContentSize()
        {
            // The cross axis keeps the view's own size; only the layout axis is computed.
            Vector2 size = scrollRectSize;
            // Every row is counted at row 0's size here, while SetDataCount places each row by its
            // own GetItemSize.
            Vector2 itemSize = GetItemSize(0);
            // Spacing sits only between rows: height 100, spacing 10 and count 3 give 3*100 + 2*10
            // = 320, and count 0 gives 0.
            int gaps = Math.Max(m_Count - 1, 0);
            if (layout == Layout.Horizontal)
            {
                size.x = itemSize.x * m_Count + spacing.x * gaps;
            }
            else
            {
                size.y = itemSize.y * m_Count + spacing.y * gaps;
            }
            return size;
        }

        /// <summary>
        /// Makes one cell a row (cells are reused), lays them out from the start of the content
        /// and renders each; cells beyond the count are hidden.
        /// </summary>
        public void SetDataCount(int count)
        {
            m_Count = count;
            // The template is hidden so it never shows as a row. Its copies start hidden too,
            // until the loop below shows them.
            m_CellTemplate.gameObject.SetActive(false);
            while (m_Cells.Count < count)
            {
                UListItemView cell = Instantiate(m_CellTemplate, m_Content);
                m_Cells.Add(cell);
            }
            m_Content.sizeDelta = GetContentSize();
            Vector2 position = Vector2.zero;
            for (int i = 0; i < m_Cells.Count; i++)
            {
                GameObject cell = m_Cells[i].gameObject;
                cell.SetActive(i < count);
                if (i >= count)
                {
                    continue;
                }
                // Vertical rows go downward from 0, e.g. height 100 and spacing 10 put them at 0,
                // -110 and -220. Horizontal rows go to the right.
                Vector2 itemSize = GetItemSize(i);
                ((RectTransform)cell.transform).anchoredPosition = position;
                if (layout == Layout.Horizontal)
                {
                    position.x += itemSize.x + spacing.x;
                }
                else
                {
                    position.y -= itemSize.y + spacing.y;
                }
                if (m_CellRenderer != null)
                {
                    // The renderer runs after the cell is shown and placed, and gets the cell's
                    // transform and its row index.
                    m_CellRenderer(cell.transform, i);
                }
            }
            if (autoAdjustPosition)
            {
                // Scrolls back to the start on every count change.
                m_Content.anchoredPosition = Vector2.zero;
            }
        }
    }
}
