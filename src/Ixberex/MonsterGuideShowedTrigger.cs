/*
 * Reports whether the monster guide has already been shown, using a string flag in PlayerPrefs
 * that is read on every isReady query. Start and Stop only keep or drop the listener.
 */
using System;
using UnityEngine;
using Ixberex;

namespace Ixberex
{
    public class MonsterGuideShowedTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener = null;

        public MonsterGuideShowedTrigger()
        {

        }

        public bool isReady
        {
            get
            {
                // A missing key yields "false", so the trigger is not ready. bool.Parse accepts
                // True or False in any letter case and throws on any other text.
                var showed = PlayerPrefs.GetString("MonsterGuideShowed", "false");
                return bool.Parse(showed);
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
