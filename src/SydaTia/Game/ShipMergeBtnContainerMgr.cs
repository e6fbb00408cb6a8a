/*
 * Singleton that finds every ShipMergeBtnContainer on Awake and keys it by m_Index in a
 * SortedDictionary, so each loop visits slots in ascending index order. On Start it refills slots
 * from the saved ShipInUseData. Slots and buttons call it to spawn buttons, look up slots by index
 * or under a screen point, test the garbage area, and toggle merge hints.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using EventSystem = UnityEngine.EventSystems.EventSystem;

namespace SydaTia.Game
{
    /// <summary>
    /// 负责定位合并按钮最新的位置并分配
    /// </summary>
    public class ShipMergeBtnContainerMgr : TMonoSingleton<ShipMergeBtnContainerMgr>
    {
        [HideInInspector]

        public RectTransform m_trsRectSelf;


        GameObject m_MergeBtnObj;

        public SortedDictionary<int, ShipMergeBtnContainer> m_ShipMergeBtnContainerDic = new SortedDictionary<int, ShipMergeBtnContainer>();

        void Awake()
        {
            // m_trsRectSelf is the slot bar that SetAsLastSibling raises while a button is
            // dragged.
            m_trsRectSelf = this.transform.GetComponent<RectTransform>();
            var containers = FindObjectsOfType<ShipMergeBtnContainer>();
            foreach (ShipMergeBtnContainer item in  containers)
            {
                // Dictionary.Add throws on a repeated key, so each container's m_Index must be
                // unique.
                m_ShipMergeBtnContainerDic.Add(item.m_Index, item);
            }
        }

        private void Start()
        {
            InitShipMerg2Containr();
        }

        /// <summary>
        /// Saved entries with an unknown index or for an already filled slot are skipped with a
        /// warning. Afterwards all hints are hidden.
        /// </summary>
        private void InitShipMerg2Containr()
        {
            ShipInUseData shipInUseData = GameDataMgr.S.GetShipInUseData();
            int mergeContainerListCount = shipInUseData.m_ShipInMergeContainerList.Count;
            int containerIndex = 0;
            for (int i = 0; i < mergeContainerListCount; i++)
            {
                containerIndex = shipInUseData.m_ShipInMergeContainerList[i].m_ContainerIndex;
                if (!m_ShipMergeBtnContainerDic.ContainsKey(containerIndex))
                {
                     Log.w("字典中并不存在这样的下位为{0}的对应按钮船只 = " + containerIndex);
                    continue;
                }
                if (m_ShipMergeBtnContainerDic[containerIndex].IsFilled)
                {
                    Log.w("containerIndex =" + containerIndex + " 已经填充了按钮");
                    continue;
                }
                ShipMergeBtn shimMergeBtn = SpawnMergedBtn(shipInUseData.m_ShipInMergeContainerList[i].m_ShipId);
                m_ShipMergeBtnContainerDic[containerIndex].Fill(shimMergeBtn);
            }
            SetShipMergeTiShiActive(-1 , -1 , false);
        }

        /// <summary>
        /// Returns null for an index with no slot; HandleTouchUp uses index 1 for guide drops.
        /// </summary>
        public ShipMergeBtnContainer GetContainerByIndex(int index)
        {
            if (m_ShipMergeBtnContainerDic.ContainsKey(index))
            {
                return m_ShipMergeBtnContainerDic[index];
            }
            return null;
        }

        public Transform GetContainerTrsByIndex( int index )
        {
            if (m_ShipMergeBtnContainerDic.ContainsKey(index))
            {
                return m_ShipMergeBtnContainerDic[index].transform;
            }
            Log.w( "m_ShipMergeBtnContainerDic.ContainsKey(index)==null" );
            return null;
        }

        public void ClearShipMergeBtnInContainr()
        {
            foreach (var item in m_ShipMergeBtnContainerDic)
            {
                if (item.Value.IsFilled)
                {
                    item.Value.Release();
                }
            }
        }

        /// <summary>
        /// With isActive set, a slot shows its hint only if it holds an opened button with the same
        /// id, is not the dragged button's own slot, and the id is not the last ship for
        /// m_NewGameIndex. Example: dragging id 5 from slot 2 while slots 0 and 3 hold id 5 lights
        /// slots 0 and 3. Passing false hides every hint.
        /// </summary>
        public void SetShipMergeTiShiActive( int shipId , int containerIndex, bool isActive )
        {

            int newGameIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
            int LastShipIdInWorld = TDShipTable.GetLastShipIdInWorld(newGameIndex);

            foreach (var item in m_ShipMergeBtnContainerDic)
            {
                if (isActive)
                {
                    if (item.Value.IsFilled && (item.Value.ShipMergeBtn.ShipID == shipId) && (item.Value.m_Index!= containerIndex) && shipId!= LastShipIdInWorld)
                    {
                        if (item.Value.ShipMergeBtn.HasOpen )
                        {
                            item.Value.SetTiShiActive(true);
                        }
                        else
                        {
                            item.Value.SetTiShiActive(false);
                        }
                    }
                    else
                    {
                        item.Value.SetTiShiActive(false);
                    }
                }
                else
                {
                    item.Value.SetTiShiActive(false);
                }
            }
        }
        
        public void SetAsLastSibling()
        {
            m_trsRectSelf.SetAsLastSibling();
        }

        /// <summary>
        /// Lowest index with no button, or null when all slots are filled.
        /// </summary>
        public ShipMergeBtnContainer GetFirstContainerNotFilled()
        {
            foreach (var item in m_ShipMergeBtnContainerDic)
            {
                if (item.Value.IsFilled == false)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// 仅仅生产合并按钮并配置按钮的数据 不对按钮的位置和层级进行修改
        /// </summary>
        public ShipMergeBtn SpawnMergedBtn( int shipId )
        {
            // Returns null for ids past the table's max. ShipID is set before SetShipShowPro,
            // which loads the ship data from it. Parent, position and order are left to Fill.
            if ( shipId > TDShipTable.GetMaxShipId() )
            {
                Log.w( " //todo 提示不能再进行合并了 ");
                return null;
            }
            m_MergeBtnObj = TSingleton<UILoader>.S.SpawnMergeBtn();
            if( m_MergeBtnObj == null)
            {
                Log.w( "m_MergeBtnObj ==null  shipIndex  = " + shipId );
            }
            ShipMergeBtn shipMergeBtn = m_MergeBtnObj.GetComponent<ShipMergeBtn>();
            if( shipMergeBtn == null)
            {
                Log.w( "该预知物体上未挂在  ShipMergeBtn 脚本类 " );
            }
            shipMergeBtn.ShipID = shipId;
            shipMergeBtn.SetShipShowPro();
            return shipMergeBtn;
        }

        /// <summary>
        /// 判断当前的飞船是否是解锁干的第一只类似 飞船，
        /// 以解决第一次和其他合并时动态换图的的复杂计算
        /// 当新船的Id小于已解锁最大船Id的时候即：为类似船并不是第一次合成
        /// 若新船Id大于已解锁最大船Id则 new船为第一只新船
        /// </summary>
        public bool IsFirstMergeSimilarShip( int newShipId )
        {
            // Example: with unlocked id 7, a new id of 8 gives true and a new id of 7 gives false.
            int UnlockedShipIdInWorld = GameDataMgr.S.GetShipBoughtData().GetUnlockedShipIdInWorld();
            return UnlockedShipIdInWorld < newShipId;
        }


        /// <summary>
        /// ori Pos 下 获取是否进入 某一个 morgeContainr 区域内
        /// </summary>
        public ShipMergeBtnContainer GetHoverMergeBtnContainer( Vector2 pos )
        {
            // Raycasts all UI under the point and returns the first hit that carries a container,
            // so the dragged button itself is passed over.
            EventSystem ed = EventSystem.current;
            var data = new PointerEventData( ed );
            data.position = pos;
            List<RaycastResult> list = new List<RaycastResult>();
            list.Clear();
            ed.RaycastAll( data , list );

            for( int i = 0; i < list.Count; i++ )
            {
                var shipMergeBtnContainer = list[i].gameObject.GetComponent<ShipMergeBtnContainer>();
                if( shipMergeBtnContainer != null )
                {
                    return shipMergeBtnContainer; 
                }
            }
            return null;
        }

        public bool IsInGarbageContent( Vector2 pos)
        {
            // True only if some UI hit object is named exactly GarbageSkeleton.
            EventSystem ed = EventSystem.current;
            var data = new PointerEventData( ed );
            data.position = pos;
            List<RaycastResult> list = new List<RaycastResult>();
            list.Clear();
            ed.RaycastAll(data, list);

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].gameObject.name == "GarbageSkeleton")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 首个未填充的 Container 的索引
        /// </summary>
        public int JudgeIsCanPutShip()
        {
            // Same ascending search as GetFirstContainerNotFilled, but returns the index, or -1
            // when all slots are full.
            foreach (var item in m_ShipMergeBtnContainerDic)
            {
                if (item.Value.IsFilled == false)
                {
                    return item.Value.m_Index;
                }
            }
            return -1;
        }

        public bool JudgeAndSpawnShipInContainer(int shipId,out int containerIndex)
        {
            // When all slots are full, shows the full-container tip and returns false with
            // containerIndex -1. Otherwise CreatShip fills the lowest free slot and the new button
            // starts hidden.
            containerIndex = JudgeIsCanPutShip();
            if ( containerIndex < 0 )
            {
                TSingleton<ShipTipsPanelMgr>.S.ShowShipTipsPanel( 150 , new Vector3( 0 , -250 , 0 ) , (int)TipsType.ShipFullContain );
                return false;
            }
            m_ShipMergeBtnContainerDic[containerIndex].CreatShip(shipId);
            m_ShipMergeBtnContainerDic[containerIndex].ShipMergeBtn.gameObject.SetActive(false);
            return true;
        }

        public bool IsContainerFilled( int index )
        {
            // Unknown indexes count as not filled.
            if( IsIndexOutOfRange( index ) )
            {
                return false;
            }
            
            var container = m_ShipMergeBtnContainerDic[index];
            return container.IsFilled;
        }

        private bool IsIndexOutOfRange( int index )
        {
            // Scans every key and reports true when none equals index.
            bool isOutOfRange = true;
            foreach( int item in m_ShipMergeBtnContainerDic.Keys )
            {
                if(item.Equals(index))
                {
                    isOutOfRange = false;
                }
            }
            return isOutOfRange;
        }
    }
}
