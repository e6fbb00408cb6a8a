/*
 * Tells the table loader which data tables to preload and, in the finish hook, initializes the
 * constant table's arrays. InitPreLoadTableMetaData fills TableConfig.preLoadTableArray with
 * metadata for every listed table: config, language, guide, ad, app, remote config, purchase and
 * gameplay value tables. OnTableLoadFinish then runs the post-load step. StartProcessModule's
 * table node polls isTableLoadFinish and waits until it turns true.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TableModule : AbstractTableModule
    {
        protected override void OnTableLoadFinish()
        {
            // InitArrays receives the ConstType type itself, not a value. It runs from the finish
            // hook, after the preload list has been handled.
            TDConstTable.InitArrays(typeof(ConstType));
            Log.i("Load table finished");
        }

        protected override void InitPreLoadTableMetaData()
        {
            // The language entry comes from a method call, while every other entry is a static
            // metaData field. The language table's metadata is therefore chosen each time this
            // array is built.
            TableConfig.preLoadTableArray = new TDTableMetaData[] {
                TDConstTable.metaData,                  //配置表
                TDLanguageTable.GetLanguageMetaData(),  //语言表

                TDGuideTable.metaData,                  // 引导基础表

                TDGuideStepTable.metaData,              //引导步骤表

                TDSocialAdapterTable.metaData,          // 广告ID适配表

                TDAdConfigTable.metaData,               // 广告配置表
                TDAdPlacementTable.metaData,            // 广告位配置表
                TDAppConfigTable.metaData,            // 应用配置表

                TDRemoteConfigTable.metaData,           // 本地远程配置表；

                TDPurchaseTable.metaData,            // 充值表；

                TDGlobalConfigTable.metaData,            // 游戏数值表；
                TDHarborTable.metaData,                  //码头数值表
                TDLevelTable.metaData,                   //关卡数值表
                TDShipTable.metaData,                    //船数值表
                TDTalentTable.metaData,                  //天赋数值表
                TDMonsterNewTable.metaData,              //怪物数值表
                TDShopItemTable.metaData,                //船具商店商品数值表
                TDUIStyleTable.metaData,                 //主题配置表
                TDTreasureBoxConfigTable.metaData,       //宝箱表
                TDLuckyWheelTable.metaData,              //幸运大转盘
                TDRareSellingTable.metaData,              //稀有限时商店
            };
        }
    }
}
