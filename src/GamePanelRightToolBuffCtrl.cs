/*
 * Reads the player data every frame and shows each of three timed boosts (telescope, ship income
 * and ship-purchase discount) only while its remaining time is above zero. The remaining time is
 * written into the boost's label through DateFormatHelper.FormatTime. Because the values are
 * polled, the display follows changes to the data without any event.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

public class GamePanelRightToolBuffCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_TelescopeTool;
    [SerializeField]
    private GameObject m_IncomeTool;
    [SerializeField]
    private GameObject m_BuyshipDiscount;
    [SerializeField]
    private Text m_TelescopeTimeText;
    [SerializeField]
    private Text m_IncomeToolTimeText;
    [SerializeField]
    private Text m_BuyshipTimeText;

    private void Update()
    {
        // The same check repeats for each boost. A time of zero or less hides the boost's object
        // and leaves its label holding the last text written.
        if (GameDataMgr.S.GetPlayerInfoData().TreasureToolTime > 0)
        {
            m_TelescopeTool.SetActive(true);
            m_TelescopeTimeText.text = DateFormatHelper.FormatTime(GameDataMgr.S.GetPlayerInfoData().TreasureToolTime);
        }
        else
        {
            m_TelescopeTool.SetActive(false);
        }
        if (GameDataMgr.S.GetPlayerInfoData().ShipIncomeTime > 0)
        {
            m_IncomeTool.SetActive(true);
            m_IncomeToolTimeText.text = DateFormatHelper.FormatTime(GameDataMgr.S.GetPlayerInfoData().ShipIncomeTime);
        }
        else
        {
            m_IncomeTool.SetActive(false);
        }
        if (GameDataMgr.S.GetPlayerInfoData().BuyShipDicountTime > 0)
        {
            m_BuyshipDiscount.SetActive(true);
            m_BuyshipTimeText.text = DateFormatHelper.FormatTime(GameDataMgr.S.GetPlayerInfoData().BuyShipDicountTime);
        }
        else
        {
            m_BuyshipDiscount.SetActive(false);
        }
    }
}
