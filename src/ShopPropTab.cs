/*
 * Runs the shop's prop tab. The tab has a rewarded-ad button that grants a random diamond amount,
 * gold packs bought with diamonds, and timed tools bought with diamonds. Init builds the items,
 * wires the buttons and attaches looping effects, and tracks those effects so OnPanelClose can
 * recycle them. OnTabOpen hooks each tool's countdown to the app update loop once per open and
 * plays a staggered pulse animation; OnTabClose unhooks the countdowns. Diamond and gold changes
 * go out as EventSystem events with signed amounts, while tool purchases add time directly to
 * fields of the player info data.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
using DG.Tweening;

[System.Serializable]
public class ShopPropTab : TabBase
{
    [Header("SetUI")]
    [SerializeField]
    Button m_AdButton;
    [SerializeField]
    Text m_AdText;

    [SerializeField]
    List<PropGoldItem> m_GoldItems;

    [SerializeField]
    List<PropToolItem> m_ToolItems;

    [SerializeField]
    ShopPanel m_ParentPanel;

    [SerializeField]
    Text m_AdDescribeText;

    /// <summary>
    /// Diamonds the next rewarded ad grants, shown in m_GetAdGemText. It is rolled in InitAllItems
    /// and rolled again after each rewarded view.
    /// </summary>
    int m_FreeAdDiamondCount;

    /// <summary>
    /// Floor for the income per second read in OnAdFinishedEvent, so a fleet earning 40 is treated
    /// as earning 100.
    /// </summary>
    int m_MinShipIncomeInShop = 100;

    [SerializeField]
    Text m_GetAdGemText;

    /// <summary>
    /// True between OnTabOpen and OnTabClose, so opening the tab again without a close does not
    /// hook the countdown handlers twice.
    /// </summary>
    private bool m_IsOpen;

    Sequence m_AdAnimSequence;

    /// <summary>
    /// Must run before the tab first opens, because PlayShowAnim uses the item transforms that each
    /// item's Init sets.
    /// </summary>
    void InitAllItems()
    {
        // Unity's integer Random.Range excludes its upper bound, so a table pair of 5 and 10
        // yields 5 to 9.
        m_FreeAdDiamondCount = Random.Range(SydaTia.Game.TDShopItemTable.GetFreeAdAddDiamond()[0], SydaTia.Game.TDShopItemTable.GetFreeAdAddDiamond()[1]);
        m_GetAdGemText.text = "+" + m_FreeAdDiamondCount.ToString();

        m_AdText.GetComponent<AutoTranslation>().SetKey("ShopPanel_ADsTitle");
        
        // Gold and tool items share this index, so m_ToolItems needs at least as many entries as
        // m_GoldItems. The index also picks each item's shop table row.
        for (int i = 0; i < m_GoldItems.Count; i++)
        {
            m_GoldItems[i].Init(i,this);            
            
            m_ToolItems[i].Init(i);

        }

        // The ad is shown only when the ad manager reports the PropTab placement ready; otherwise
        // the click only logs. OnWatchingAD is sent right after Show, before the result arrives.
        m_AdButton.onClick.AddListener(() =>
        {
            Debug.Log("ad button clicked");
            var isReady = TSingleton<AdsMgrExtend>.S.AdsIsReadyByName("PropTab");
            if (isReady)
            {
                Ixberex.AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent)
                    .SetForceShow(true)
                    .SetPlacementID("ShopReward")
                    .Show("PlayADInShopPropTab");
                TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnWatchingAD, true);
            }
            else
            {
                Log.w("Reward0 =" + isReady);
            }
        });
        
        // Added through AddEffect, like each gold item's effect, so OnPanelClose can recycle it.
        AddEffect("Partical_gem_1", m_AdButton.transform, new Vector3(80, 0, 0), Quaternion.identity);

    }

    /// <summary>
    /// Rewards only when the ad both showed and granted its reward. The player gets
    /// m_FreeAdDiamondCount diamonds through the reward popup, then a new amount is rolled so the
    /// label matches what the next view gives.
    /// </summary>
    private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
    {
        if (isShowSuccess && isRewardSuccess)
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));

            var inComePerSec = Ixberex.TMonoSingleton<SydaTia.Game.ShipsMgr>.S.GetAllShipIncomePerSec();

            if (inComePerSec < m_MinShipIncomeInShop)
            {
                inComePerSec = m_MinShipIncomeInShop;
            }

            int timer = SydaTia.Game.TDShopItemTable.GetAdAddGoldTime();

            var getGoldCount = inComePerSec * timer;

            var rewardList = new List<RewardItem>();
            rewardList.Add(new RewardItem(PlayerCoinRewardTrail.RewardType.Diamond, m_FreeAdDiamondCount, 0, 0));

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PopRewardPanel, rewardList);
            m_FreeAdDiamondCount = Random.Range(SydaTia.Game.TDShopItemTable.GetFreeAdAddDiamond()[0], SydaTia.Game.TDShopItemTable.GetFreeAdAddDiamond()[1]);
            m_GetAdGemText.text = "+" + m_FreeAdDiamondCount.ToString();
        }
        else
        {
            Log.i($"isShowSuccess = {isShowSuccess}  isRewardSuccess= {isRewardSuccess}  rewardID={rewardID}");
        }
    }

    List<GameObject> m_GoldEffectList = new List<GameObject>();

    /// <summary>
    /// Starts a looping effect under parent and gives it a SetEffectOrder bound to the owning
    /// panel's Canvas. Keeping the object in m_GoldEffectList is what lets OnPanelClose return it
    /// to EffectMgr.
    /// </summary>
    public void AddEffect(string effectName, Transform parent, Vector3 pos, Quaternion rotation)
    {
        var go = TMonoSingleton<EffectMgr>.S.PlayLoopEffect(effectName, parent, pos, rotation);
        go.AddComponent<SetEffectOrder>().SetCanvas(m_ParentPanel.GetComponent<Canvas>());

        m_GoldEffectList.Add(go);
    }

    public override void Init()
    {
        base.Init();

        InitAllItems();

    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();

        // A second open without a close returns here, after the base call, so handlers are not
        // added twice and the animation does not restart.
        if (!m_IsOpen)
        {
            m_IsOpen = true;
        }
        else
        {
            return;
        }

        // Each open hooks the countdowns that OnTabClose unhooks.
        foreach (PropToolItem item in m_ToolItems)
        {
            TMonoSingleton<AppLoopMgr>.S.onUpdate += item.UpdateUI;
        }

        PlayShowAnim();
    }

    public override void OnTabClose()
    {
        base.OnTabClose();

        // Clearing the flag lets the next OnTabOpen hook the countdowns again.
        m_IsOpen = false;

        // Unhooks the first three tool items, matching the three indexes the tool setup handles.
        for (int i = 0; i < 3; i++)
        {
            m_ToolItems[i].OnClose();
        }
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        // Drops the ad click listener added in Init and recycles every effect that AddEffect
        // tracked. The list is then cleared, so a later pass starts empty.
        m_AdButton.onClick.RemoveAllListeners();

        for (int i = 0; i < m_GoldEffectList.Count; i++)
        {
            TMonoSingleton<EffectMgr>.S.RecycleLoopPartical(m_GoldEffectList[i]);

        }

        m_GoldEffectList.Clear();
    } 
    int m_AnimTimer0;
    int m_AnimTimer1;

    /// <summary>
    /// Cancels the two pending Timer posts and kills the running ad sequence, resetting scale to
    /// one. A call made mid-animation therefore starts from the resting size. The ad button pulses
    /// at once, while the posted callbacks pulse the first three gold and tool items.
    /// </summary>
    public void PlayShowAnim()
    {
        TMonoSingleton<Timer>.S.Cancel(m_AnimTimer0);
        TMonoSingleton<Timer>.S.Cancel(m_AnimTimer1);

        if (m_AdAnimSequence != null)
        {
            // Kill all tweens on this sequence
            m_AdAnimSequence.Kill();
            m_AdButton.transform.localScale = Vector3.one;
        }

        m_AdAnimSequence = m_AdButton.transform.PlayPingpong(0, 0.1f, 0.9f, 1.05f, 1f);

        m_AnimTimer0 = TMonoSingleton<Timer>.S.Post2Scale((i) =>
        {
            for (int j = 0; j < 3; j++)
            {
                m_GoldItems[j].PlayPingPong(0, 0.1f, 0.9f, 1.05f, 1f);
            }
        }, 0.15f);

        m_AnimTimer1 = TMonoSingleton<Timer>.S.Post2Scale((i) =>
        {
            for (int j = 0; j < 3; j++)
            {
                m_ToolItems[j].PlayPingPong(0, 0.1f, 0.9f, 1.05f, 1f);
            }
        }, 0.3f);
    }

    /// <summary>
    /// One gold pack. It costs diamonds read from the shop table and grants gold that scales with
    /// fleet income, fixed at the time Init runs.
    /// </summary>
    [System.Serializable]
    public class PropGoldItem
    {
        long m_GetGoldCount;
        int m_CostDiamondCount;

        [Header("Item UI")]
        [SerializeField]
        Text m_GetGoldText;
        [SerializeField]
        Text m_DiamondCostText;
        [SerializeField]
        Button m_ItemButton;

        Transform m_ItemTransform;

        Sequence m_AnimSequence;

        public void Init(int index, ShopPropTab propTab)
        {
            m_ItemTransform = m_ItemButton.GetComponent<Transform>();
            m_ItemButton.onClick.AddListener(() =>
            {
                OnAddGoldCount();
            });

            ReadData(index);

            propTab.AddEffect("Partical_gem_1", m_ItemButton.transform, Vector3.zero, Quaternion.identity);

        }

        /// <summary>
        /// Reads the diamond count as int. When it covers the cost, the negative cost is sent on
        /// OnAddDiamondCount before the gold is sent on OnAddGoldCount. When short, only a
        /// localized message is shown and nothing is sent.
        /// </summary>
        void OnAddGoldCount()
        {
            int currentDiamond = (int)GameDataMgr.S.GetPlayerInfoData().m_DiamondCount;
            if (currentDiamond >= m_CostDiamondCount)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                TSingleton<Ixberex.EventSystem>.S.Send(SydaTia.Game.EventID.OnAddDiamondCount, -m_CostDiamondCount);

                TSingleton<Ixberex.EventSystem>.S.Send(SydaTia.Game.EventID.OnAddGoldCount, m_GetGoldCount);
                
            }
            else
            {
                TSingleton<Ixberex.FloatMessage>.S.ShowMsg(Ixberex.TDLanguageTable.Get("ShopPanel_DiamondLack"));
            }
        }

        /// <summary>
        /// Income below 100 is raised to 100, and gold is the cost times the global config 1008
        /// value times that income. Example: a row cost of 10, a config value of 5 and an income of
        /// 40 give 10 × 5 × 100 = 5000 gold.
        /// </summary>
        private void ReadData(int index)
        {
            Log.w("==========="+ Ixberex.TMonoSingleton<SydaTia.Game.ShipsMgr>.S.GetTotalIncomePerSec());

            var inComePerSec = Ixberex.TMonoSingleton<SydaTia.Game.ShipsMgr>.S.GetTotalIncomePerSec();

            if (Ixberex.TMonoSingleton<SydaTia.Game.ShipsMgr>.S.GetTotalIncomePerSec() < 100)
            {
                inComePerSec = 100;
            }

            // Rows start at 2001, so index 0 reads row 2001. int.Parse throws if the table value
            // is not a whole number.
            m_CostDiamondCount = int.Parse(SydaTia.Game.TDShopItemTable.GetData(2001 + index).value);
            m_GetGoldCount = m_CostDiamondCount * long.Parse(SydaTia.Game.TDGlobalConfigTable.GetData(1008).value)* inComePerSec;
            m_GetGoldText.text = SydaTia.Game.DigitMgr.S.GetShowFormatDigitSumSign(m_GetGoldCount);
            m_DiamondCostText.text = SydaTia.Game.DigitMgr.S.GetShowFormatDigitSumSign(m_CostDiamondCount);
        }

        /// <summary>
        /// Kills any running sequence and resets scale before starting a new pulse, so repeated
        /// calls do not stack scales.
        /// </summary>
        public void PlayPingPong(float delay, float duration, params float[] allScale)
        {
            if (m_AnimSequence != null)
            {
                // Kill all tweens on this sequence
                m_AnimSequence.Kill();
                m_ItemTransform.localScale = Vector3.one;
            }

            m_AnimSequence = m_ItemTransform.PlayPingpong(0, 0.1f, 0.9f, 1.05f, 1f);

        }
    }

    /// <summary>
    /// One timed tool. Buying it adds a configured duration to a player time field chosen by index,
    /// and while the tab is open UpdateUI shows the time left.
    /// </summary>
    [System.Serializable]
    public class PropToolItem
    {
        int costDiamondCount;
        [SerializeField]
        Text m_ToolDisc;

        [SerializeField]
        Text m_DiamondCostText;
        [SerializeField]
        Button m_ItemButton;

        [SerializeField]
        Text m_TimeLefText;

        Transform m_ItemTransform;

        int m_ToolIndex;

        Sequence m_AnimSequence;
        /// <summary>
        /// Indexes 0, 1 and 2 select the telescope, ship-build and cargo entries. Any other index
        /// leaves an empty key with a count of -1.
        /// </summary>
        public void Init(int index)
        {
            string descStr = string.Empty;
            int toolCountNum = -1; 
            m_ToolIndex = index;

            switch (index)
            {
                case 0:
                    descStr = "ShopProp_Telescope";
                    toolCountNum =  SydaTia.Game.TDGlobalConfigTable.GetToolTelescope();
                    break;

                case 1:
                    descStr = "ShopProp_CraftBoat";
                    toolCountNum = SydaTia.Game.TDGlobalConfigTable.GetToolBuildShip();
                    break;

                case 2:
                    descStr = "ShopProp_Cargo";
                    toolCountNum = SydaTia.Game.TDGlobalConfigTable.GetToolCargoValue();
                    break;
            }

            m_ToolDisc.GetComponent<AutoTranslation>().SetKeyValue(descStr, toolCountNum);
            m_ItemTransform = m_ItemButton.GetComponent<Transform>();
            // Diamonds are checked at click time. On success the tool time is added first, then
            // the negative cost is sent on OnAddDiamondCount.
            m_ItemButton.onClick.AddListener(() =>
            {
                if (costDiamondCount > GameDataMgr.S.GetPlayerInfoData().m_DiamondCount)
                {
                    TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("ShopPanel_DiamondLack"));
                }
                else
                {
                    Debug.Log("item clicekd");
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                    HandleToolsClick(index);
                    TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnAddDiamondCount, -costDiamondCount);
                }
            });

            ReadData(index);

        }

        /// <summary>
        /// The tab hooks this to AppLoopMgr.onUpdate, so it runs each frame while the tab is open.
        /// A time left of zero or less clears the label.
        /// </summary>
        public void UpdateUI()
        {
            if (GetToolTimeLeft() > 0)
            {
                m_TimeLefText.text = DateFormatHelper.FormatTime(GetToolTimeLeft());

            }
            else
            {
                m_TimeLefText.text = string.Empty;

            }
        }

        /// <summary>
        /// Maps the tool index to its player time field. Unknown indexes report 0, which UpdateUI
        /// shows as empty.
        /// </summary>
        int GetToolTimeLeft()
        {
            switch (m_ToolIndex)
            {
                case 0:
                    return GameDataMgr.S.GetPlayerInfoData().TreasureToolTime;

                case 1:
                    return GameDataMgr.S.GetPlayerInfoData().BuyShipDicountTime;

                case 2:
                    return GameDataMgr.S.GetPlayerInfoData().ShipIncomeTime;

                default:
                    return 0;
            }
        }

        public void OnClose()
        {
            TMonoSingleton<AppLoopMgr>.S.onUpdate -= UpdateUI;
        }

        /// <summary>
        /// Times stack: buying again while a tool is active extends the remaining time by another
        /// configured duration.
        /// </summary>
        private void HandleToolsClick(int index)
        {
            switch (index)
            {
                case 0:
                    GameDataMgr.S.GetPlayerInfoData().TreasureToolTime += SydaTia.Game.TDGlobalConfigTable.GetToolTelescopeTime();
                    break;

                case 1:
                    GameDataMgr.S.GetPlayerInfoData().BuyShipDicountTime += SydaTia.Game.TDGlobalConfigTable.GetBuildShipTime();
                    break;

                case 2:
                    GameDataMgr.S.GetPlayerInfoData().ShipIncomeTime += SydaTia.Game.TDGlobalConfigTable.GetCargoTime();
                    break;

                default:
                    Log.w("=======click error tool id=======");
                    break;
            }
        }

        private void ReadData(int index)
        {
            // Tool rows start at 2004, right after the gold rows 2001 to 2003, so index 2 reads
            // row 2006.
            costDiamondCount = int.Parse(SydaTia.Game.TDShopItemTable.GetData(2004 + index).value) ; 
            m_DiamondCostText.text = costDiamondCount.ToString();
        }

        public void PlayPingPong(float delay, float duration, params float[] allScale)
        {
            if (m_AnimSequence != null)
            {
                // Kill all tweens on this sequence
                m_AnimSequence.Kill();
                m_ItemTransform.localScale = Vector3.one;
            }

            m_AnimSequence = m_ItemTransform.PlayPingpong(0, 0.1f, 0.9f, 1.05f, 1f);

        }
    }
}
