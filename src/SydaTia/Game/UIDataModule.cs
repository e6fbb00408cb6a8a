/*
 * Registers panels with UIMgr at Awake by matching enum names to panel classes. It gathers every
 * AbstractPanel subclass in this assembly by simple name. It then maps each UIID to a prefab name,
 * which is the enum name unless s_PrefabNames overrides it, and registers only the ids whose name
 * has a class. EngineUI ids are registered the same way, without overrides and with both flags
 * off. It also hooks the level-up and rating events so they open their panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// UI 数据模块：启动时向 UIMgr 登记每个有面板类的 UIID 和 EngineUI，预制体与面板类同名；
    /// 升级和求评价的事件打开对应面板
    /// </summary>
    public class UIDataModule : MonoBehaviour
    {
        /// <summary>
        /// The panels whose prefab (and class) is not named as their ID.
        /// </summary>
        private static readonly Dictionary<UIID, string> s_PrefabNames = new Dictionary<UIID, string>
        {
            { UIID.TopPanal, "TopPanel" },
            { UIID.WorldUnlockPanel, "WorldUnlockedPanel" },
            { UIID.PlaySeaMonsterPanel, "FightSeaMonsterPanel" },
            { UIID.TreasureBoxPanel, "ChestPanel" },
            { UIID.UnlockWorldTipPanel, "UnlockIslandTipPanel" },
            { UIID.HarborUnlockSuccessPanel, "HarboUnlcokSuccessPanel" },
            { UIID.LuckyWheelPanel, "WheelPanel" },
        };

        /// <summary>
        /// Ids listed here are registered as full-screen, and those in s_MainUIPanels as main UI.
        /// </summary>
        private static readonly UIID[] s_FullScreenPanels = { UIID.ShopPanel, UIID.BuyShipPanel, UIID.PlayerInfoPanel };

        private static readonly UIID[] s_MainUIPanels = { UIID.MainGamePanel, UIID.TopPanal };

        private void Awake()
        {
            Dictionary<string, Type> panelTypes = new Dictionary<string, Type>();
            foreach (Type type in typeof(UIDataModule).Assembly.GetTypes())
            {
                if (typeof(AbstractPanel).IsAssignableFrom(type))
                {
                    // A later class with the same simple name, from another namespace, overwrites
                    // an earlier one, because only the name is used as the key.
                    panelTypes[type.Name] = type;
                }
            }

            foreach (UIID id in Enum.GetValues(typeof(UIID)))
            {
                string name;
                if (!s_PrefabNames.TryGetValue(id, out name))
                {
                    name = id.ToString();
                }
                if (panelTypes.ContainsKey(name))
                {
                    // For example, UIID.TreasureBoxPanel becomes "ChestPanel" and is registered
                    // only if a class named ChestPanel exists. UIID.ShopPanel keeps its own name
                    // and is flagged as full-screen.
                    TMonoSingleton<UIMgr>.S.RegisterPanel((int)id, name, Array.IndexOf(s_FullScreenPanels, id) >= 0, Array.IndexOf(s_MainUIPanels, id) >= 0);
                }
            }

            foreach (EngineUI id in Enum.GetValues(typeof(EngineUI)))
            {
                if (panelTypes.ContainsKey(id.ToString()))
                {
                    TMonoSingleton<UIMgr>.S.RegisterPanel((int)id, id.ToString(), false, false);
                }
            }

            // The game's events that open panels: a level gained, and a rating asked for.
            EventSystem.S.Register(EventID.PlayerUpgrade, (key, args) => TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PlayerUpLvPanel, (int)GameDataMgr.S.GetPlayerInfoData().Level));
            EventSystem.S.Register(EventID.OnOpenRatePanel, (key, args) => SocialMgr.S.AskForRate());
        }
    }
}
