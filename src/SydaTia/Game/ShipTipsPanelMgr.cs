using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 船只相关的提示（海上已满、格子已满、已是最好的船）
    /// </summary>
    public class ShipTipsPanelMgr : TSingleton<ShipTipsPanelMgr>
    {
        /// <summary>
        /// tipsType is a TipsType; the tip shows as a float message, which has its own place and
        /// size, so height and offset are not used.
        /// </summary>
        public void ShowShipTipsPanel(int height, Vector3 offset, int tipsType)
        {
            TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShipTips_" + (TipsType)tipsType));
        }
    }
}
