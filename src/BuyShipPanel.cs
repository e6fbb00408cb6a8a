/*
 * Shows the ship purchase list for the unlocked world. On open, it sizes the list to that world's
 * ship count, plus one trailing row when the world index is below 3. Each rendered cell fills a
 * BuyShipListUIItem and is remembered, so that purchase, gold and diamond events can refresh every
 * row. Rows load their icons through the panel's shared loader. Closing by button first tries an
 * interstitial ad and closes once the ad's result arrives.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using System.Collections.Generic;

public class BuyShipPanel : AbstractPanel
{
    [SerializeField] private USimpleListView m_listView;
    [SerializeField] private Button m_quitButton;
    [SerializeField] private Text m_Title;

    ResLoader m_resLoader;

    int m_CellCount;

    /// <summary>
    /// Holds every row rendered so far, each only once. UpdateAllItem walks this list to refresh
    /// rows, and it is cleared in OnUIInit.
    /// </summary>
    List<BuyShipListUIItem> m_ItemList = new List<BuyShipListUIItem>();

    protected override void OnUIInit()
    {
        base.OnUIInit();
        m_ItemList.Clear();
        m_Title.GetComponent<AutoTranslation>().SetKey("ShipPanel_Title");
        m_listView.SetCellRenderer(OnCellRender);
        m_quitButton.onClick.AddListener(OnCloseButtonClick);
        RegisterEvent(EventID.OnNewShipBought, UpdateAllItem);
        RegisterEvent(EventID.OnAddGoldCount, UpdateAllItem);
        RegisterEvent(EventID.OnAddDiamondCount, UpdateAllItem);
    }

    void OnCloseButtonClick()
    {
        // If anything here throws, only the stack trace is logged and the panel stays open.
        try
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            var builder = TSingleton<AdsHelper>.S.GetInterDisplayBuilder();
            if (builder != null)
            {
                // With an ad builder, the panel closes in OnCallBackResult whatever the ad result;
                // without one, it closes at once.
                builder
                    .SetOnAdShowResultCallback(OnCallBackResult)
                    .SetPlacementID("MainInter")
                    .Show("BuyShipPanelBack");
            }
            else
            {
                CloseSelfPanel();
            }
        }
        catch (System.Exception e)
        {
            Log.e(e.StackTrace);
        }
    }

    void OnCallBackResult(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        CloseSelfPanel();
    }

    protected void OnCellRender(Transform root, int index)
    {
        root.name = "item" + index;
        BuyShipListUIItem item = root.GetComponent<BuyShipListUIItem>();
        // List cells are reused for new indexes, so a row is added only once even though it
        // renders many times.
        if (!m_ItemList.Contains(item))
        {
            m_ItemList.Add(item);
        }
        item.SetItemUI(this, index);
        // When CurrentWorldIndex is below 3, the last cell is moved 40 units down.
        if (index == m_CellCount - 1)
        {
            if (TMonoSingleton<BuyShipDataHandler>.S.CurrentWorldIndex < 3)
            {
                root.rectTransform().anchoredPosition += Vector2.up * -40;
            }
        }
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        TMonoSingleton<BuyShipDataHandler>.S.CalcLuckyAD();
        // The cell count is the unlocked world's ship count, plus one trailing row below world
        // index 3: 10 ships give 11 cells.
        m_CellCount = TDShipTable.GetWorldShipCount(GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
        if (GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex < 3)
        {
            m_CellCount++;
        }
        m_listView.SetDataCount(m_CellCount);
        m_listView.autoAdjustPosition = true;
    }

    /// <summary>
    /// The loader is created lazily and shared by both texture and sprite loads; closing the panel
    /// gives it back.
    /// </summary>
    public Texture GetTextureByName(string _strIconName)
    {
        if (m_resLoader == null)
        {
            m_resLoader = ResLoader.Allocate("ShipItemResLoader");
        }

        UnityEngine.Object obj = m_resLoader.LoadSync(_strIconName);
        return obj as Texture;
    }
    public Sprite GetSpriteByName(string _strIconName)
    {
        if (m_resLoader == null)
        {
            m_resLoader = ResLoader.Allocate("ShipItemResLoader");
        }

        UnityEngine.Object obj = m_resLoader.LoadSync(_strIconName);
        Texture2D texture = obj as Texture2D;
        // The sprite spans the whole texture with a centred pivot, and a new Sprite is created on
        // every call.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public void UpdateAllItem(int key, params object[] param)
    {
        Log.w("=====items update=======");
        // UpdateUI runs before SetADButton so that the ad button for the matching ship is restored
        // after the redraw.
        foreach (var item in m_ItemList)
        {
            item.UpdateUI();
            item.SetADButton();
        }
    }
    protected override void OnClose()
    {
        base.OnClose();
        // Gives the loader back and clears the field, so the first texture or sprite load after
        // reopening allocates a fresh loader.
        if (m_resLoader != null)
        {
            m_resLoader.Recycle2Cache();
            m_resLoader = null;
        }
    }

    public override BackKeyCodeResult OnBackKeyDown()
    {
        CloseSelfPanel();
        return BackKeyCodeResult.PROCESS_AND_BLOCK;
    }
}
