/*
 * Gathers the game's enums: panel ids, animation variants, guide steps, tip kinds, boost, merge,
 * reward and screen kinds, and the event ids passed to the event system's Send. Several are
 * byte-backed, so each holds at most 256 members. Values are implicit and sequential, so inserting
 * a member mid-list shifts every later value.
 */
using UnityEngine;

//本文件用来装游戏中用到的各种枚举，不同功能模块的枚举用并列的namespace隔开

namespace SydaTia.Game
{
    #region 关卡元素类型枚举

    /// <summary>
    /// 显示方式枚举
    /// </summary>
    public enum UIID : byte
    {
        /// <summary>
        /// LogPanel is 0 and each later panel is one higher, ending with SubsRewardPanel at 36.
        /// </summary>
        LogPanel,
        LogoPanel,
        MainGamePanel,
        ShopPanel,
        TopPanal,
        BuyShipPanel,
        BoostPanel,
        TalentPanel,
        PlayerInfoPanel,
        PopEarnPanel,
        UnlockHarborPanel,
        ShipFirstMergePanel,
        ShipUpgradePanel,
        ShipTipsPanel,
        WorldUnlockPanel,
        PlayerUpLvPanel,
        RandomUpPanel,
        OctopusPanel,
        PlaySeaMonsterPanel,
        HarborUnlockedInfoPanel,
        GuideWordsPanel,
        UIClipPanel,
        GuideSpineHandPanel,
        TreasureBoxPanel,
        SkipGuidePanel,
        UnlockWorldTipPanel,
        StarRatePanel,
        RewardPanel,
        HarborUnlockSuccessPanel,
        PopRewardPanel,
        ShowBoosterPanel,
        RandomBonusMergePanel,
        WatchAdToUnlockIslandPanel,
        LuckyWheelPanel,
        MysteryShopPanel,
        SharePanel,
        SubsRewardPanel,
    }

    /// <summary>
    /// AnimNone is 0, Anim1 to Anim3 are 1 to 3, and the Anim1_x and Anim2_x sub-variants take 4 to
    /// 11.
    /// </summary>
    public enum AnimType : byte
    {
        AnimNone,
        Anim1,
        Anim2,
        Anim3,
        Anim1_1,
        Anim1_2,
        Anim1_3,
        Anim1_4,
        Anim2_1,
        Anim2_2,
        Anim2_3,
        Anim2_4,
    }

    public enum UIScreenType : byte  //无用
    {
        UnFullScreen,
        FullScreen,
    }

    /// <summary>
    /// None is 0, so a zero-initialized field means no guide step.
    /// </summary>
    public enum GuideStepType : byte
    {
        None,     //无指引状态
        ShipMerge,         //召唤面板上的合并引导
        ShipDragInWorld,   //拖动船只开船的引导
    }

    public enum TipsType : byte
    {
        ShipFullScroll,
        ShipFullContain,
        MaxShip,
    }

    // happy-x2 begin
    public enum BoostType
    {
        /// <summary>
        /// None is pinned to -1, so ShipBoost is 0, HarborBoost 1 and BothBoost 2, and a
        /// zero-initialized field reads as ShipBoost, not None.
        /// </summary>
        None = -1,
        ShipBoost = 0,
        HarborBoost,
        BothBoost
    }

    public enum ShipMergeType
    {
        BuyNewShip,
        MergeNewShip,
        FirstMergeNewShip,
    }

    /// <summary>
    /// None is 0, the value of an unset field.
    /// </summary>
    public enum RewardItemType
    {
        None,
        Single,
        Multier
    }

    public enum ScreenType
    {
        None,
        Normal,
        IPhoneX,
    }

    /// <summary>
    /// UnlockMaxValue comes after the four animations with value 4, equal to their count.
    /// </summary>
    public enum UnloakAnim : byte
    {
        UnlockAnimc1_2,
        UnlockAnimc2_3,
        UnlockAnimc3_4,
        UnloakAnimLong,

        UnlockMaxValue,
    }
    #endregion

    /// <summary>
    /// OnLanguageTableSwitchFinish is 0 and each later entry adds one, up to DoSubscripte at 66, so
    /// reordering changes every later id.
    /// </summary>
    public enum EventID
    {
        OnLanguageTableSwitchFinish,
        PasueGame,
        ResumeGame,
        OnWorldLoaded,
        OnSpawnShipInWorld,
        OnShipBeRecycled,
        OnRemoveShipFromWorld,
        OnRotateToTargetPos,
        OnRotateToTargetPosEnd,
        OnRemoveShipFromMergeContainer,
        OnAddGoldCount,
        OnAddDiamondCount,
        OnAddExp,
        OnNewShipBought,
        OnDragShipFromWorldToMergeContainer,
        OnDragShipFromMergeContainerToAnother,
        OnMergeShip,
        OnAddTalentLevel,
        OnAddTPCount,
        OnTalentUnlocked,
        OnHarborUnlocked,
        OnAllHarborInThisWorldUnlocked,
        OnNewWorldUnlocked,
        PlayerUpgrade,
        OnMonsterKilled,
        OnMonsterLeave,
        OnCameraZoomIn,
        OnCameraZoomOut,
        OnOpenAtkSeaMonsterPanel,
        OnCloseAtkSeaMonsterPanel,
        OnMonsterSpawned,
        OnMonsterIconShowed,
        OnShipAttackedByMonster,
        OnBeginMoveShipIcon,
        OnEndMoveShipIcon,
        OnTreasureBoxCollected,
        OnSpeedX2TimeAdd,
        OnHarborX2TimeAdd,
        OnShipReachHarbor,
        OnNewShipUnlockedPanelClosed,
        OnNewShipUnlockedPanelClosedAgain,
        OnWorldInstantiated,
        OnNewShipUnlockedPanelOpen,
        OnMonsterTimePanelOpen,
        OnNoPanelAboveMainPanel,
        OnStartAtkMonster,
        OnShowGuideBtn,
        OnHarborUnlockTipInstantiated,
        OnUnlockWorldBtnPop,
        OnWatchingAD,
        OnBoostTimeZero,
        OnHarborBoostTimeZero,
        OnBuyIncomeTimeUpdate,
        OnTPTreasureUnlocked,
        OnShipUnlockIndexChanged,
        OnCollectHarborReward,
        OnOpenRatePanel,
        OnUpdateMonsterHP,
        OnGiveShip,
        OnRewardShowAnimCompplete,
        OnHarborBoosted,
        OnAddOfflineReward,
        OnTimeToShowMysteryShop,
        OnShipSendFaild,
        SendMysteryShip,
        OnHarborMgrReady,
        DoSubscripte,
    }
}
