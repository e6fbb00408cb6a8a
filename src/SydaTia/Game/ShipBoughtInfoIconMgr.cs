/*
 * A singleton that refreshes a list of ship icons for one world. Icons whose id is at most the
 * unlocked limit show their bought count from the given ShipBoughtData, and the rest show as
 * locked. The limit comes from GetUnlockedShipIdInWorld() with no world index, while the bought
 * data is looked up with newGameIndex.
 */
using UnityEngine;
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class ShipBoughtInfoIconMgr : TMonoSingleton<ShipBoughtInfoIconMgr>
    {
        public List<ShipBoughtInfoIcon> m_ShipBoughtInfoIconList = new List<ShipBoughtInfoIcon>();

        public void ResetIcons(int newGameIndex, ShipBoughtData shipBoughtData)
        {
            foreach(var item in m_ShipBoughtInfoIconList)
            {
                if (item.ShipId <= shipBoughtData.GetUnlockedShipIdInWorld())
                {
                    var data = shipBoughtData.GetTotalShipBoughtData(newGameIndex, item.ShipId);
                    // When the bought data is missing, a warning is logged and the icon shows as
                    // unlocked with 0 bought.
                    if (data == null)
                    {
                        Log.w("shipboughtitem is null");
                        item.ShowUnlocked(0);
                        continue;
                    }
                    item.ShowUnlocked(data.shipBoughtCount);
                }
                else
                {
                    item.ShowLocked();
                }
            }
        }
    }
}
