/*
 * Body of the world unlock panel. While enabled it registers as a touch observer and makes the
 * mask button close the panel after a delay. It then sends the event that lets the unlock world
 * button pop again. OnDisable removes the observer and all mask listeners, so each enable leaves a
 * single listener. The gesture handlers do nothing.
 */
using Ixberex;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WorldUnlockPanelBody : EventObj, IInputObserver
    {
        [SerializeField]
        private Button m_BtnMask;

        private void Hide()
        {
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldUnlockPanel);
            TSingleton<EventSystem>.S.Send(EventID.OnUnlockWorldBtnPop, true);

        }

        private void OnEnable()
        {
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);

            m_BtnMask.onClick.AddListener(() =>
            {
                // Clicks that arrive while the object is inactive are ignored.
                if (gameObject.activeSelf == false)
                {
                    return;
                }
                // Hide runs through CallWithDelay rather than at once.
                this.CallWithDelay(() =>
                {
                    Hide();
                });
            });


        }


        private void OnDisable()
        {
            // The input manager singleton is null-checked before the observer is removed.
            if (TMonoSingleton<InputMgr>.S != null)
            {
                TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
            }
            // Clearing all listeners here keeps OnEnable from stacking duplicates on the next
            // enable.
            m_BtnMask.onClick.RemoveAllListeners();
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
         
        }

        public void On_LongTap(Gesture gesture)
        {
        }

        public void On_TouchDown(Gesture gesture)
        {
        }

        public void On_TouchStart(Gesture gesture)
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }
        }

        public void On_TouchUp(Gesture gesture)
        {
        }

        protected override void SetInterestEvent()
        {

        }

       
    }
}
