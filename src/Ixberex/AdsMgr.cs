/*
 * Holds one AdInterface per row of the ad config table, keyed by name, all sharing the single best
 * ad adapter. InitAllAdData rebuilds the map from the SDK config, so the tables must already be
 * loaded. Placements are resolved on every lookup by scanning the placement table, so a missing or
 * disabled placement yields null.
 */
using System;
using System.Collections.Generic;
using SydaTia.Game;

namespace Ixberex
{
    /// <summary>
    /// 广告管理
    /// </summary>
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private readonly Dictionary<string, AdInterface> m_AdInterfaces = new Dictionary<string, AdInterface>();

        /// <summary>
        /// 启动时（读完表后）调用：读SDK配置，初始化各适配器，再为广告配置表的每个接口建数据
        /// </summary>
        public void InitAllAdData()
        {
            // The map is cleared so that calling init again rebuilds the interfaces instead of
            // mixing old ones with new.
            m_AdInterfaces.Clear();
            SDKConfig config = SDKConfig.LoadFromTable();
            IAdAdapter adapter = InitAdapters(config);
            foreach (TDAdConfig ad in TDAdConfigTable.dataList)
            {
                // A later row with the same name replaces an earlier one.
                m_AdInterfaces[ad.name] = new AdInterface(ad, config.adsConfig, adapter);
            }
            Log.i("AdsMgr: " + m_AdInterfaces.Count + " ad interfaces, adapter: " + (adapter == null ? "none" : adapter.GetType().Name));
        }

        public AdInterface GetAdInterface(string name)
        {
            AdInterface ad;
            // A missing name logs a warning, and the method returns null.
            if (!m_AdInterfaces.TryGetValue(name, out ad))
            {
                Log.w("AdsMgr: no ad interface " + name);
            }
            return ad;
        }

        /// <summary>
        /// 广告位用的广告接口；广告位没配或关闭时为 null
        /// </summary>
        public AdInterface GetAdInterfaceByPlacement(string placementID)
        {
            TDAdPlacement placement = TDAdPlacementTable.dataList.Find(p => p.placementID == placementID);
            if (placement == null || placement.isEnable != 1)
            {
                Log.w("AdsMgr: no open placement " + placementID);
                return null;
            }
            return GetAdInterface(placement.adName);
        }

        /// <summary>
        /// 按类名建出并初始化每个适配器，返回初始化成功的广告适配器中优先级最高的
        /// </summary>
        private static IAdAdapter InitAdapters(SDKConfig config)
        {
            IAdAdapter best = null;
            foreach (SDKAdapterConfig adapterConfig in config.adapterConfigs)
            {
                // Adapters are created by reflection from the class names in the SDK config. A
                // name that Type.GetType cannot resolve, or a type that is not an ISDKAdapter, is
                // logged and skipped.
                Type type = Type.GetType(adapterConfig.adapterClassName);
                ISDKAdapter adapter = type == null ? null : Activator.CreateInstance(type) as ISDKAdapter;
                if (adapter == null)
                {
                    Log.e("AdsMgr: no SDK adapter " + adapterConfig.adapterClassName);
                    continue;
                }
                IAdAdapter adAdapter = adapter as IAdAdapter;
                // Every adapter gets InitWithConfig, even one that is not an ad adapter. Among ad
                // adapters whose init succeeded, only a strictly higher score replaces the current
                // best, so the earlier adapter wins a tie. Example: scores 5, 8, 8 pick the first
                // 8.
                if (adapter.InitWithConfig(config, adapterConfig) && adAdapter != null && (best == null || adAdapter.GetPriorityScore() > best.GetPriorityScore()))
                {
                    best = adAdapter;
                }
            }
            // The result is null when no ad adapter initialized, and then no interface ever
            // reports ready.
            return best;
        }
    }
}
