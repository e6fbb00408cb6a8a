/*
 * Opening spawns a shadow through the UI loader; closing hands its game object back to the same
 * loader for recycling.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 拖拽船影的打开和关闭
    /// </summary>
    public class ShipShdowInUIMgr : TSingleton<ShipShdowInUIMgr>
    {
        public ShipShdowInUI OpenShipShdowPanel()
        {
            return TSingleton<UILoader>.S.SpawnShipShadow().GetComponent<ShipShdowInUI>();
        }

        public void CloseShipShdowInUse(ShipShdowInUI shadow)
        {
            TSingleton<UILoader>.S.RecycleObj(shadow.gameObject);
        }
    }
}
