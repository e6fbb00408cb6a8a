/*
 * Reports whether the guide harbor area counts as unlocked, reading the area-unlock data each time
 * isReady is queried. Start and Stop only store and clear the listener and register for no events.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Ixberex;

namespace Ixberex
{
    public class IslandHasBeenUnlockedTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener = null;

        // 岛屿解锁触发器；
        public IslandHasBeenUnlockedTrigger()
        {

        }

        public bool isReady
        {
            get
            {
                var unLockedData = SydaTia.Game.GameDataMgr.S.GetAreaUnlockedData();
                return unLockedData.IsHarborInGuideUnlocked();
            }
        }

        public void SetParam(object[] param)
        {
        }

        public void Start(Action<bool, ITrigger> l)
        {
            m_Listener = l;
        }

        public void Stop()
        {
            m_Listener = null;
        }
    }
}
