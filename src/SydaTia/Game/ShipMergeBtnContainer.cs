/*
 * One slot in the merge bar, holding at most one ShipMergeBtn. Fill places a button over the slot,
 * and Release detaches it, optionally returning it to the pool. When a drag ends, the dragged
 * button's own slot runs HandleMerge. That either spawns the ship on the water, moves the button
 * to an empty slot, merges it with an equal ship, recycles it in the garbage, or sends it back. A
 * merge starts an effect on the target slot, and the effect's m_OnMerged callback, CreatShip,
 * replaces that slot's button with the merged ship.
 */
using UnityEngine;
using Ixberex;
using System;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// 对合并按钮进行装载和状态管理
    /// </summary>
    public class ShipMergeBtnContainer : MonoBehaviour
    {
        public int m_Index;

        private bool m_IsFilled;

        ShipMergeBtn m_ShipMergeBtn;

        /// <summary>
        /// Normal merges since the last bonus merge, and the Time.time of that bonus. Both are
        /// static, so all slots share them. s_LastMergeTime starts at 0, so the first interval
        /// counts from game start.
        /// </summary>
        static int s_MergeCount = 0;
        static float s_LastMergeTime;
        private float m_BonusMinInterval = 45f;
        private int m_BonusMinMergeCount = 8;

        [SerializeField]
        RectTransform m_RectTrsTiShi;

        private RectTransform m_RectTransform;
        ShipMergeEff m_ShipMergeEff;

        public bool IsFilled
        {
            get
            {
                return m_IsFilled;
            }
        }

        public ShipMergeBtn ShipMergeBtn
        {
            get
            {
                return m_ShipMergeBtn;
            }
        }

        public Vector3 RectTrsPos
        {
            get
            {
                return m_RectTransform.position;
            }
        }

        private void Awake()
        {
            m_RectTransform = this.GetComponent<RectTransform>();
        }

        /// <summary>
        /// The button is parented to this slot's parent, making it a sibling of the slots rather
        /// than a child. Its scale, rotation and position are reset to the slot, which also becomes
        /// its return point. The label reads MAX when the id equals the table's max id.
        /// </summary>
        public void Fill(ShipMergeBtn shipMergeBtn)
        {
            shipMergeBtn.Container = this;
            m_ShipMergeBtn = shipMergeBtn;
            shipMergeBtn.transform.SetParent(this.transform.parent);
            var rect = shipMergeBtn.GetComponent<RectTransform>();
            rect.localScale = Vector3.one;
            rect.localEulerAngles = Vector3.zero;
            shipMergeBtn.GetComponent<RectTransform>().position = this.RectTrsPos;
            shipMergeBtn.OriginPos = this.RectTrsPos;
            shipMergeBtn.m_RectTransform.SetSiblingIndex(7);
            shipMergeBtn.SetLvlTxtEnable( true );
            m_IsFilled = true;
            int maxShipId = TDShipTable.GetMaxShipId();
            shipMergeBtn.SetIsMaxShip(shipMergeBtn.ShipID == maxShipId);
        }

        /// <summary>
        /// Pass false when the button moves on to another slot; otherwise the button goes back to
        /// the pool. Either way the button is detached and reset, and the slot is marked empty.
        /// </summary>
        public void Release( bool recycleMergeBtn = true)
        {
            if( m_ShipMergeBtn != null)
            {
                m_ShipMergeBtn.Container = null;
                m_ShipMergeBtn.CloseShipShdowInUse();
                 m_ShipMergeBtn.Reset();
                if (recycleMergeBtn)
                {
                    TSingleton<UILoader>.S.RecycleObj(m_ShipMergeBtn.gameObject);
                }
            }
            m_ShipMergeBtn = null;
            m_IsFilled = false;
        }

        public void SetTiShiActive( bool isActive )
        {
            if( m_RectTrsTiShi.gameObject.activeSelf != isActive )
            {
                m_RectTrsTiShi.gameObject.SetActive( isActive );
            }
        }

        /// <summary>
        /// 处理拖拽时松手的两种情况 ：放置在Container上 和 放置在海面上成为真实可操控的飞碟
        /// 处理合并飞碟
        /// 处理将按钮放置在水上点击区域和垃圾桶
        /// </summary>
        public void HandleMerge( Vector2 fingerPos , ShipMergeBtn shipMergeBtn , byte guideStepType = 0 )
        {
            // Runs on the slot that owns the dragged button, so this.Release here drops that
            // button. A water drop counts only when no full-screen UI is open, unless
            // guideStepType is 2. Otherwise the UI under the finger decides. Dropping on the own
            // slot, or on a slot with an unopened box, sends the button back. Another slot goes to
            // OnDragShipEnd, and the garbage recycles the button.
            var result = CheckIsInWorldRange(fingerPos);
            bool isInWorld = result.Key;
            if ( isInWorld && ( (guideStepType == 2)||!TMonoSingleton<UIMgr>.S.IsExistFullScreenUI() ) )
            {
                //在正在引导的过程中 放在水面上有效
                SpawnShipInWorld(shipMergeBtn, result);
            }
            else
            {
                /// 在容器上拖拽松手，不再水上且，合并容器上 
                //1. 查找container并进行判断
                ShipMergeBtnContainer container = TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetHoverMergeBtnContainer( fingerPos );
                if (container != null)
                {
                    if (container.Equals(this))
                    {
                        shipMergeBtn.ReturnToOriginPos();
                    }
                    else if (container.ShipMergeBtn != null && container.ShipMergeBtn.HasOpen == false)
                    {
                        shipMergeBtn.ReturnToOriginPos();
                    }
                    else
                    {
                        OnDragShipEnd(shipMergeBtn, container);
                    }
                }
                else if (TMonoSingleton<ShipMergeBtnContainerMgr>.S.IsInGarbageContent(fingerPos))
                {
                    this.Release();
                    GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
                    TMonoSingleton<AudioMgr>.S.PlaySound(
                    TDConstTable.QueryString(ConstType.SOUND_RECYCLESHIP));
                    TSingleton<EventSystem>.S.Send(EventID.OnShipBeRecycled);
                }
                else
                {
                    shipMergeBtn.ReturnToOriginPos();
                }
            }
        }

        /// <summary>
        /// An empty target takes the button without recycling it. An equal ship id merges: as a
        /// bonus when CanShowBonusMerge allows, otherwise one level up. A different id sends the
        /// button back, so buttons are never swapped.
        /// </summary>
        public void OnDragShipEnd(ShipMergeBtn shipMergeBtn, ShipMergeBtnContainer container )
        {
            if( !container.IsFilled )
            {
                Release(false);
                container.Fill(shipMergeBtn);
                GameDataMgr.S.SendEvent(EventID.OnDragShipFromMergeContainerToAnother);
            }
            else if (container.ShipMergeBtn.ShipID.Equals(shipMergeBtn.ShipID))
            {
                bool isBonusMerge = CanShowBonusMerge(shipMergeBtn.ShipID);
                if (isBonusMerge)
                {
                    HandleBonusMerge(shipMergeBtn.ShipID, shipMergeBtn, container);
                }
                else
                {
                    // The count rises before the level check, so a merge refused by
                    // CanMergeNewShip still counts toward the bonus.
                    s_MergeCount++;
                    bool isFirstMerge = TMonoSingleton<ShipMergeBtnContainerMgr>.S.IsFirstMergeSimilarShip(shipMergeBtn.ShipID + 1);
                    bool canMergeNewShip = container.CanMergeNewShip(shipMergeBtn.ShipID + 1, isFirstMerge);
                    
                    if (!canMergeNewShip)
                    {
                        shipMergeBtn.ReturnToOriginPos();
                    }
                    else
                    {
                        SpawnMergedBtn(shipMergeBtn.ShipID + 1, shipMergeBtn, container, isFirstMerge);
                    }
                }
            }
            else
            {
                shipMergeBtn.ReturnToOriginPos();
            }
        }

        /// <summary>
        /// 生成合并后的按钮并替换到对应的 container 中
        /// </summary>
        public void SpawnMergedBtn(int mergedShipId, ShipMergeBtn shipMergeBtn, ShipMergeBtnContainer container , bool isFirstMerge )
        {
            // The target's button stays visible but can't be pressed until CreatShip replaces it;
            // the source button is recycled now.
            container.ShipMergeLevelDect(mergedShipId, isFirstMerge);
            container.ShipMergeBtn.m_IsCanClick = false;

            // 使用container 生成新ship按钮 将旧的释放

            this.Release();
        }

        /// <summary>
        /// All four conditions must hold: at least 8 merges since the last bonus, more than 45 s
        /// since it, an ad ready, and the unlocked world ship at least 2 ids above. Example: count
        /// 8, last bonus at 10 s, now 60 s, unlocked 12, shipId 10 gives true.
        /// </summary>
        private bool CanShowBonusMerge( int shipId )
        {
            bool mergeCountOK = s_MergeCount >= m_BonusMinMergeCount;
            bool intervalOK = Time.time - s_LastMergeTime > m_BonusMinInterval;
            bool adsIsReady = TSingleton<AdsMgrExtend>.S.CheckAdsIsReady();

            int unlockedShipId = GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld();
            bool shipIsBigEnough = unlockedShipId - shipId >= 2;

            return mergeCountOK && intervalOK && adsIsReady && shipIsBigEnough;
        }

        private void HandleBonusMerge( int shipId, ShipMergeBtn shipMergeBtn, ShipMergeBtnContainer targetContainer )
        {
            s_MergeCount = 0;
            s_LastMergeTime = Time.time;
            int mergedShipId = GetBonusMergedShipId( shipId );
            UIMgr.S.OpenPanel( UIID.RandomBonusMergePanel , shipId , mergedShipId , this , targetContainer , shipMergeBtn );
        }

        /// <summary>
        /// delta is the unlocked id minus the current id. A delta of 2 gives +2. A delta of 3 gives
        /// +2 or +3 at 80/20. A delta of 4 gives +2/+3/+4 at 55/35/10, and 5 or more gives +2 to +5
        /// at 50/35/10/5. Example: delta 4 and roll 70 gives +3. The largest step never exceeds
        /// delta, so the result never passes the unlocked id.
        /// </summary>
        private int GetBonusMergedShipId( int curShipId )
        {
            int unlockedShipId = GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld();
            int delta = unlockedShipId - curShipId;
            int mergedShipId = curShipId + 1;
            if( delta == 2 )
            {
                mergedShipId = curShipId + 2;
            }
            else if( delta == 3 )
            {
                int roll = UnityEngine.Random.Range( 0 , 100 );
                if( roll < 80 )
                {
                    mergedShipId = curShipId + 2;
                }
                else
                {
                    mergedShipId = curShipId + 3;
                }
            }
            else if( delta == 4 )
            {
                int roll = UnityEngine.Random.Range( 0 , 100 );
                if( roll < 55 )
                {
                    mergedShipId = curShipId + 2;
                }
                else if( roll < 90 )
                {
                    mergedShipId = curShipId + 3;
                }
                else
                {
                    mergedShipId = curShipId + 4;
                }
            }
            else if (delta >= 5)
            {
                int roll = UnityEngine.Random.Range(0, 100);
                if (roll < 50)
                {
                    mergedShipId = curShipId + 2;
                }
                else if (roll < 85)
                {
                    mergedShipId = curShipId + 3;
                }
                else if (roll < 95)
                {
                    mergedShipId = curShipId + 4;
                }
                else
                {
                    mergedShipId = curShipId + 5;
                }
            }
            
            return mergedShipId;
        }

        /// <summary>
        /// If another ship is allowed, sends OnSpawnShipInWorld with the ship id, a fresh uid and
        /// the water hit point, then recycles the button. If not, the button returns and a
        /// full-fleet tip is shown.
        /// </summary>
        private void SpawnShipInWorld( ShipMergeBtn shipMergeBtn , KeyValuePair<bool, Vector3> result )
        {
            bool canAddShip2World = TMonoSingleton<ShipInUseMgr>.S.IsCanAddShip2World();
            if (canAddShip2World)
            {
                Vector3 cShipPos = result.Value;
                int shipUid = ShipsMgr.GetShipUid();
                TSingleton<EventSystem>.S.Send(EventID.OnSpawnShipInWorld, shipMergeBtn.ShipID, shipUid, cShipPos);
                this.Release();
                GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_PUTBOATONSEA));
            }
            else
            {
                shipMergeBtn.ReturnToOriginPos();
                TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel( 150 , new Vector3( 0 , -130 , 0 ) , (int)TipsType.ShipFullScroll );
            }
        }

        /// <summary>
        /// Refuses ids past the last ship for the current m_NewGameIndex; the max-level tip appears
        /// only while that index is below 3.
        /// </summary>
        public bool CanMergeNewShip( int newShipId, bool isFirstMergeNewShip )
        {
            if( newShipId > TDShipTable.GetLastShipIdInWorld(GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex))
            {
                Log.w( " 说明已是最大等级 ");
                if (GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex < 3 )
                {
                    TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel( 150 , new Vector3( 0 , -250 , 0 ) , (int)TipsType.MaxShip );
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The handler is removed first, so this slot reacts to one merge only. The old button is
        /// recycled before the new one is filled. JudgeAndSpawnShipInContainer also calls this on
        /// an empty slot that has no effect attached.
        /// </summary>
        public void CreatShip(int shipID)
        {
            if(m_ShipMergeEff!=null)
            {
                m_ShipMergeEff.m_OnMerged -= CreatShip;
                m_ShipMergeEff = null;
            }
            ShipMergeBtn _shipBtn = TMonoSingleton<ShipMergeBtnContainerMgr>.S.SpawnMergedBtn(shipID);
            this.Release();
            Fill(_shipBtn);
            GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
        }

        /// <summary>
        /// Subscribes CreatShip to the new effect. The effect receives the pre-merge id (new id
        /// minus one) and a first-merge or normal type; OnMergeShip carries the new id.
        /// </summary>
        public void ShipMergeLevelDect(int _newMergeShipID,bool isFirstMergeNewShip)
        {
            m_ShipMergeEff = TSingleton<UILoader>.S.SpawShipMergeEff().GetComponent<ShipMergeEff>();
            m_ShipMergeEff.m_OnMerged += CreatShip;
            if (isFirstMergeNewShip)
            {
                m_ShipMergeEff.SetShipMerge(_newMergeShipID - 1, RectTrsPos, ShipMergeType.FirstMergeNewShip);
            }
            else
            {
                m_ShipMergeEff.SetShipMerge(_newMergeShipID - 1, RectTrsPos, ShipMergeType.MergeNewShip);
            }
            GameDataMgr.S.SendEvent(EventID.OnMergeShip, _newMergeShipID);
        }


        /// <summary>
        /// Only the nearest physics hit from the main camera is checked; it counts when its object
        /// name contains Water_plan_b. A miss returns false with Vector3.zero.
        /// </summary>
        private KeyValuePair<bool, Vector3> CheckIsInWorldRange( Vector3 pos )
        {
            RaycastHit hit;
            Ray ray = TMonoSingleton<MainCamera>.S.Camera.ScreenPointToRay(pos);
            if( Physics.Raycast( ray , out hit ) )
            {
                if( ( hit.collider.gameObject.name ).Contains( "Water_plan_b") )
                {
                    return new KeyValuePair<bool, Vector3>(true, hit.point);
                }
            }
            return new KeyValuePair<bool, Vector3>(false, Vector3.zero);
        }
    }
}
