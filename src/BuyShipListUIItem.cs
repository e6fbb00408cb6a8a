/*
 * Renders one row of the ship purchase list. BuyShipPanel calls SetItemUI with a list index, which
 * pulls that row's data from BuyShipDataHandler, draws the icon through a per-row silhouette
 * material and fills the level, name and stat bars. UpdateUI chooses the buy button through
 * TryLightShipIcon: a lit ship gets the button type its data reports, and an unlit one gets the
 * locked button. SetADButton can then swap in the ad button for the ship whose ID matches the
 * handler's AdShipId. SetButtonByType always clears the button first, then wires a click that
 * plays a sound and asks the handler to buy with gold, diamonds or an ad. A row flagged as last
 * shows a teaser of the next world instead of a ship.
 */
using SydaTia.Game;
using Ixberex;
using Ixberex.Extension;
using UnityEngine;
using UnityEngine.UI;
public class BuyShipListUIItem :UListItemView
{
    [SerializeField] private Image m_ShipIcon;
    [SerializeField] private Text m_ShipName;
    [SerializeField] private Text m_Level;
    [SerializeField] private Image m_IncomeSpeed;
    [SerializeField] private Image m_Speed;

    [SerializeField] private Button m_BuyButton;
    [SerializeField] private Image m_BtnGold;
    [SerializeField] private Image m_BtnDiamond;
    [SerializeField] private Image m_BtnAd;
    [SerializeField] private Image m_BtnLocked;
    [SerializeField] private Text m_BtnGoldText;
    [SerializeField] private Text m_BtnDiamondText;
    [SerializeField] private Image m_GoldIcon;
    [SerializeField] private Image m_DiamondIcon;
    [SerializeField] private Image m_AdIcon;
    [SerializeField] private Color m_ImageSilhouetteColor;
    [SerializeField] private Image m_Locked;
    [SerializeField] private Text m_IncomText;
    [SerializeField] private Text m_SpeedText;
    [SerializeField] private Image m_DisableIcon;

    [SerializeField] private Text m_LastDescribeText;
    [SerializeField] private Text m_LastAllShipIdText;
    [SerializeField] private Image m_WorldIcon;
    [SerializeField] private GameObject m_Body;
    [SerializeField] private GameObject m_Last;
    [SerializeField] private Image m_Bg;
    [SerializeField] private Color m_LastBgColor;

    /// <summary>
    /// Row data fetched by index in SetItemUI. Every later method reads it, so SetItemUI must run
    /// before UpdateUI or SetADButton.
    /// </summary>
    BuyShipDataHandler.BuyShipItem m_ShipItemData;
    BuyShipPanel m_BuyShipPanel;
    Material m_IconMaterial;
    public void SetItemUI(BuyShipPanel panel, int index)
    {
        m_ShipItemData = TMonoSingleton<BuyShipDataHandler>.S.GetUIItemData(index);
        m_BuyShipPanel = panel;
        // Each row makes its own material once, so rows do not share the silhouette toggle and
        // texture through one material, and a row rendered again reuses its own.
        if (m_IconMaterial == null)
        {
            m_IconMaterial = new Material(Shader.Find("UI/ImageSilhouette2"));
        }
        // The material is assigned before any property is set, because SetTexture, SetColor and
        // the later SetFloat calls all go through m_ShipIcon.material.
        m_ShipIcon.material = m_IconMaterial;
        Texture texture = panel.GetTextureByName(m_ShipItemData.ShipData.imageAsset);
        m_ShipIcon.material.SetTexture("_MainTex", texture);
        m_ShipIcon.material.SetColor("_SilhouetteColor", m_ImageSilhouetteColor);
        // The level is the ID modulo 1000, so an ID of 2005 shows "Level:5". The text is replaced
        // by MAX when the ID equals the table's max ship id.
        m_Level.text = "Level:" + (m_ShipItemData.ID % 1000).ToString();

        if (m_ShipItemData.ID == TDShipTable.GetMaxShipId())
        {
            m_Level.text = "MAX";
        }

        m_SpeedText.GetComponent<AutoTranslation>().SetKey("ShipPanel_ShipProperty1");
        m_IncomText.GetComponent<AutoTranslation>().SetKey("ShipPanel_ShipProperty2");
        // SetADButton runs last so that its ad button replaces whatever UpdateUI chose.
        SetLast();
        UpdateUI();
        SetADButton();
    }

    /// <summary>
    /// Only the row whose ID equals the handler's AdShipId changes; other rows keep their current
    /// button. Callers run this after UpdateUI, which would otherwise overwrite the ad button.
    /// </summary>
    public void SetADButton()
    {
        Log.w("ad=======\\==" + TMonoSingleton<BuyShipDataHandler>.S.AdShipId);
        if (TMonoSingleton<BuyShipDataHandler>.S.AdShipId == m_ShipItemData.ID)
        {
            SetButtonByType(ButtonType.Ad);
        }
    }
    /// <summary>
    /// The ship is affordable when its cost does not exceed the gold count, so equal amounts pass:
    /// a cost of 500 with 500 gold returns true.
    /// </summary>
    bool CheckGoldButtonEnable()
    {
        if (m_ShipItemData.GoldCost > GameDataMgr.S.GetPlayerInfoData().GetGoldCount())
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Applies the same rule as the gold check, against the diamond count.
    /// </summary>
    bool CheckDiamondEnable()
    {
        Log.w(m_ShipItemData.DiamondCost + "-------------" + GameDataMgr.S.GetPlayerInfoData().m_DiamondCount);
        if (m_ShipItemData.DiamondCost > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns the button to a blank state: every background and icon is off, the texts are empty
    /// and there are no listeners. Without this, each SetButtonByType call would add one more
    /// listener, and a single click could trigger several buy calls.
    /// </summary>
    void ResetButton()
    {
        m_BuyButton.onClick.RemoveAllListeners();
        m_BtnLocked.enabled = false;
        m_BtnGold.enabled = false;
        m_GoldIcon.enabled = false;
        m_DiamondIcon.enabled = false;
        m_BtnDiamond.enabled = false;
        m_BtnAd.enabled = false;
        m_AdIcon.enabled = false;
        m_BtnGoldText.text = string.Empty;
        m_BtnDiamondText.text = string.Empty;
        m_BuyButton.GetComponent<PopButton>().enabled = true;
        m_DisableIcon.enabled = false;
        m_BuyButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Resets the button, then shows one variant. The gold and diamond variants show the price
    /// either way. If the player cannot afford it, the disable icon appears, the PopButton is
    /// turned off and a click only plays the warning sound.
    /// </summary>
    public void SetButtonByType(ButtonType btnType)
    {
        ResetButton();
        switch (btnType)
        {
            case ButtonType.Gold:
                m_GoldIcon.enabled = true;
                m_BtnGoldText.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_ShipItemData.GoldCost);
                m_BuyButton.targetGraphic = m_BtnGold;
                m_BuyButton.GetComponent<PopButton>().enabled = true;
                if (CheckGoldButtonEnable())
                {
                    m_BtnGold.enabled = true;
                    m_BuyButton.onClick.AddListener(() =>
                    {
                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                        // This lambda does not redraw the row itself. The panel redraws all rows
                        // when it receives OnNewShipBought, OnAddGoldCount or OnAddDiamondCount.
                        if (TMonoSingleton<BuyShipDataHandler>.S.OnGoldBuyClick(m_ShipItemData.ID))
                        {
                            Log.i($"====gold buy ship====");
                        }
                    });
                }
                else
                {
                    m_DisableIcon.enabled = true;
                    m_BuyButton.GetComponent<PopButton>().enabled = false;
                    m_BuyButton.onClick.AddListener(() => { TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_WARNING)); });
                }
                break;
            case ButtonType.Diamond:
                m_DiamondIcon.enabled = true;
                m_BtnDiamondText.text = m_ShipItemData.ShipData.costDiamond.ToString();
                m_BuyButton.targetGraphic = m_BtnDiamond;
                m_BuyButton.GetComponent<PopButton>().enabled = true;
                if (CheckDiamondEnable())
                {
                    m_BtnDiamond.enabled = true;
                    m_BuyButton.onClick.AddListener(() =>
                    {
                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                        if (TMonoSingleton<BuyShipDataHandler>.S.OnDiamondBuyClick(m_ShipItemData.ID))
                        {
                            Log.i($"====diamond buy ship====");
                        }
                    });
                }
                else
                {
                    m_DisableIcon.enabled = true;
                    m_BuyButton.GetComponent<PopButton>().enabled = false;
                    m_BuyButton.onClick.AddListener(() => { TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_WARNING)); });
                }
                break;
            case ButtonType.Ad:
                m_BtnAd.enabled = true;
                m_AdIcon.enabled = true;
                m_BuyButton.onClick.AddListener(() =>
                {
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));

                    // On a successful ad purchase, AdShipId is cleared to -1 and the row is
                    // redrawn with its normal button.
                    if (TMonoSingleton<BuyShipDataHandler>.S.OnAdBuyClick(m_ShipItemData.ID))
                    {
                        TMonoSingleton<BuyShipDataHandler>.S.AdShipId = -1;
                        UpdateUI();
                    }
                });
                m_BuyButton.targetGraphic = m_BtnAd;
                break;
            // Used for ships that are not lit yet; a click only logs.
            case ButtonType.Locked:
                m_BtnLocked.enabled = true;
                m_BuyButton.onClick.AddListener(() => { Log.i("locked"); });
                m_BuyButton.targetGraphic = m_BtnAd;
                break;
        }
    }

    /// <summary>
    /// Called again by the panel whenever gold, diamonds or owned ships change, so that
    /// affordability is checked again against the new counts.
    /// </summary>
    public void UpdateUI()
    {
        if (TryLightShipIcon())
        {
            SetButtonByType(m_ShipItemData.GetButtonType);
        }
        else
        {
            SetButtonByType(ButtonType.Locked);
        }
    }

    /// <summary>
    /// Starts from the hidden state (silhouette on, lock shown, empty bars, name "???") and
    /// overwrites it only when LightIcon is set. It returns whether the ship was lit.
    /// </summary>
    bool TryLightShipIcon()
    {
        m_ShipIcon.material.SetFloat("_isSilhouetteToggled", 1);
        m_Locked.enabled = true;
        m_IncomeSpeed.fillAmount = 0;
        m_Speed.fillAmount = 0;
        m_ShipName.text = "???";
        if (m_ShipItemData.LightIcon)
        {
            m_ShipName.GetComponent<AutoTranslation>().SetKey(m_ShipItemData.ShipData.shipName);
            // Percentages become fill amounts, so 75 gives 0.75.
            m_IncomeSpeed.fillAmount = m_ShipItemData.ShipData.incomeDisplayPercent / 100f;
            m_Speed.fillAmount = m_ShipItemData.ShipData.speedDisplayPercent / 100f;
            m_ShipIcon.material.SetFloat("_isSilhouetteToggled", 0);
            m_Locked.enabled = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets to the normal ship layout first, because list cells are reused and a cell that showed
    /// the trailing row may now render a ship.
    /// </summary>
    void SetLast()
    {
        m_Bg.color = Color.white;
        m_Body.SetActive(true);
        m_Last.SetActive(false);
        if (m_ShipItemData.m_IsLast)
        {
            m_Body.SetActive(false);
            m_Last.SetActive(true);
            m_LastDescribeText.GetComponent<AutoTranslation>().SetKey("BuyShipPanel_MoreTip");
            // The range covers the next world: from one past the last ID of the current world to
            // the last ID of the next. With last IDs 1030 and 2040, this shows "31-40".
            int firstShipId = TDShipTable.GetLastShipIdInWorld(TMonoSingleton<BuyShipDataHandler>.S.CurrentWorldIndex) + 1;
            int lastShipId = TDShipTable.GetLastShipIdInWorld(TMonoSingleton<BuyShipDataHandler>.S.CurrentWorldIndex + 1);
            m_LastAllShipIdText.text = (firstShipId % 1000).ToString()
                + "-" + (lastShipId % 1000).ToString();
            // The sprite name uses the next world's number, so a CurrentWorldIndex of 0 loads
            // "PlayerLevel_world1".
            m_WorldIcon.sprite = m_BuyShipPanel.GetSpriteByName("PlayerLevel_world" + (TMonoSingleton<BuyShipDataHandler>.S.CurrentWorldIndex + 1).ToString());
            m_Bg.color = m_LastBgColor;
        }
    }
}
