/*
 * Hands out mystery-shop ship packs. Every frame, while a merge container has room and player data
 * yields a next mystery ship id, it sends SendMysteryShip with that id. A failed send gives one
 * ship back to the first saved pack, and unlocking a world switches the pack's ship to that
 * world's first ship.
 */
using SydaTia.Game;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Saved pack state, holding which ship and how many remain; every change calls SetDataDirty.
    /// </summary>
    public class ShipPack : IDataClass
    {
        public int shipID;
        public int shipCount;

        public ShipPack() { }

        public ShipPack(int ship, int count)
        {
            shipID = ship;
            shipCount = count;
            SetDataDirty();
        }

        public void ReduceLeftCount()
        {
            shipCount--;
            SetDataDirty();
        }

        public void RefreshShipID(int id)
        {
            this.shipID = id;
            SetDataDirty();
        }
    }


    public class MysteryShopShipPackageMgr : TMonoSingleton<MysteryShopShipPackageMgr>
    {
        private List<ShipPack> m_ShipList;

        public override void OnSingletonInit()
        {
            Log.i("[MysteryShopShipPackageMgr] === init success");
        }


        public void Init()
        {
            TSingleton<EventSystem>.S.Register((int)EventID.OnNewWorldUnlocked, OnNewWorldUnlocked);
            TSingleton<EventSystem>.S.Register((int)EventID.OnShipSendFaild, OnShipSendFailed);
        }

        /// <summary>
        /// Bound to OnShipSendFaild; when the send failed it adds one back to the first pack's
        /// count and marks the data for saving.
        /// </summary>
        private void OnShipSendFailed(int key, params object[] param)
        {
            // Nothing changes when the argument is false or when the saved pack list is null or
            // empty.
            bool hasSendFailed = (bool)param[0];
            if(hasSendFailed)
            {
                bool isPackShipListNull = GameDataMgr.S.GetPlayerInfoData().m_ShipPackList == null;
                if (isPackShipListNull)
                {
                    return;
                }

                bool isShipPackListZore = GameDataMgr.S.GetPlayerInfoData().m_ShipPackList.Count == 0;
                if (isShipPackListZore)
                {
                    return;
                }

                ShipPack pack = GameDataMgr.S.GetPlayerInfoData().m_ShipPackList[0];
                pack.shipCount++;
                pack.SetDataDirty();
            }
        }

        private void Check4SendShip()
        {
            if (TMonoSingleton<ShipMergeBtnContainerMgr>.S == null)
            {
                return;
            }

            ShipMergeBtnContainer container = TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetFirstContainerNotFilled();

            if (container == null)
            {
                return;
            }

            int shipId = GameDataMgr.S.GetPlayerInfoData().GetNextMysteryShipID();
            if(shipId == -1)
            {
                return;
            }
            // This method does not reduce the pack, so another event goes out on the next frame
            // unless the container has filled or GetNextMysteryShipID returns -1.
            TSingleton<EventSystem>.S.Send((int)EventID.SendMysteryShip, shipId);
            Log.i("Send Ship Success");
        }

        private void OnNewWorldUnlocked(int key, params object[] param)
        {
            // One is added to the event's index before the lookup, so an argument of 0 asks for
            // the first ship of world 1.
            int worldIndex = (int)param[0] + 1;
            int shipId = TDShipTable.GetFirstShipIdInWorld(worldIndex);
            GameDataMgr.S.GetPlayerInfoData().RefreshShipID(shipId);
        }

        private void Update()
        {
            Check4SendShip();
        }
    }

}
