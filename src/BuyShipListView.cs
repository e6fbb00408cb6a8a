/*
 * Computes the list's content size from the size of item 0 and the item count, and reserves extra
 * height for the trailing row in vertical layouts.
 */
using Ixberex;
public class BuyShipListView : USimpleListView
{
    bool m_NeedLast = true;
    public override UnityEngine.Vector2 GetContentSize()
    {
        UnityEngine.Vector2 size = scrollRectSize;
        UnityEngine.Vector2 itemSize = GetItemSize(0);
        int count = lstCount;
        switch (layout)
        {
            case Layout.Horizontal:
                // Spacing lies only between items: 5 items of 200 with spacing 10 give 5*200 +
                // 4*10 = 1040, and zero items give 0.
                size.x = itemSize.x * count + spacing.x * (count > 0 ? (count - 1) : count);
                break;
            case Layout.Vertical:
                size.y = itemSize.y * count + spacing.y * (count > 0 ? (count - 1) : count);
                // 120 extra units are added for the trailing row, which only worlds below 3 have.
                if (m_NeedLast && SydaTia.Game.GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex < 3)
                {
                    size.y += 120;
                }
                break;
        }
        return size;
    }
}
