/*
 * Forwards EasyTouch gesture events to a list of registered observers. It subscribes in Awake and
 * unsubscribes in OnDestroy, so no handler outlives this object. At touch start it records whether
 * the pointer began over a UI element, and it passes that flag with every later drag of the same
 * touch. Only drag forwarding can be switched off, through IsDragEnabled; start, down and up
 * events always go through.
 */
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 触摸输入：接收 EasyTouch 的手势并转发给登记的观察者；拖拽可以整体关闭
    /// </summary>
    public class InputMgr : TMonoSingleton<InputMgr>
    {
        private readonly List<IInputObserver> m_Observers = new List<IInputObserver>();
        private bool m_IsTouchStartFromUI;

        public bool IsDragEnabled { get; set; }

        private void Awake()
        {
            IsDragEnabled = true;
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchDown += OnTouchDown;
            EasyTouch.On_TouchUp += OnTouchUp;
            EasyTouch.On_Drag += OnDrag;
        }

        private void OnDestroy()
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchDown -= OnTouchDown;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_Drag -= OnDrag;
        }

        public void AddTouchObserver(IInputObserver observer)
        {
            // Adding an observer twice is ignored, so each observer gets one call per event.
            if (!m_Observers.Contains(observer))
            {
                m_Observers.Add(observer);
            }
        }

        public void RemoveTouchObserver(IInputObserver observer)
        {
            m_Observers.Remove(observer);
        }

        private void OnTouchStart(Gesture gesture)
        {
            m_IsTouchStartFromUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
            // Looping over a copy lets observers add or remove themselves inside the callback
            // without breaking the enumeration.
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_TouchStart(gesture);
            }
        }

        private void OnTouchDown(Gesture gesture)
        {
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_TouchDown(gesture);
            }
        }

        private void OnTouchUp(Gesture gesture)
        {
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_TouchUp(gesture);
            }
        }

        private void OnDrag(Gesture gesture)
        {
            // While drag is off, drags are dropped rather than held back for later.
            if (!IsDragEnabled)
            {
                return;
            }
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_Drag(gesture, m_IsTouchStartFromUI);
            }
        }
    }
}
