/*
 * Reports whether the TP guide has been shown, reading the "TPGuideShowed" PlayerPrefs string on
 * each isReady query. The listener is only stored and cleared.
 */
using System;
using UnityEngine;
using Ixberex;

namespace Ixberex
{
    public class TPGuideShowedTrigger : ITrigger
    {
        private Action<bool, ITrigger> m_Listener = null;

        public TPGuideShowedTrigger()
        {

        }

        public bool isReady
        {
            get
            {
                // An absent key defaults to "false", so readiness stays false until "true" is
                // stored under this key.
                var showed = PlayerPrefs.GetString("TPGuideShowed", "false");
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
