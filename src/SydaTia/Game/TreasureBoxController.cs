/*
 * Stores a world chest's type and rewards. Once Init has added the chest as a touch observer, it
 * opens the chest panel when a touch starts on its own collider. Touches over the UI are ignored,
 * and OnDestroy removes the observer unless the application is quitting.
 */
using HedgehogTeam.EasyTouch;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界中的宝箱: a tap on it (not on the UI) opens the chest panel with its type, diamonds,
    /// coins and TP.
    /// </summary>
    public class TreasureBoxController : MonoBehaviour, IInputObserver
    {
        public enum BoxType : byte
        {
            Small,
            Big,
        }

        private BoxType m_Type;
        private int m_Diamond;
        private long m_Coin;
        private int m_TP;

        public void Init(BoxType type, int diamond, long coin, int tp)
        {
            m_Type = type;
            m_Diamond = diamond;
            m_Coin = coin;
            m_TP = tp;
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
        }

        private void OnDestroy()
        {
            if (!MonoSingleton.isApplicationQuit)
            {
                TMonoSingleton<InputMgr>.S.RemoveTouchObserver(this);
            }
        }

        public void On_TouchStart(Gesture gesture)
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            RaycastHit hit;
            // Only the first collider along the camera ray counts, and only when it is on this
            // object's own transform; a hit on a child's collider does not match.
            if (Physics.Raycast(TMonoSingleton<MainCamera>.S.Camera.ScreenPointToRay(gesture.position), out hit) && hit.transform == transform)
            {
                // BoxType is a byte enum, so Small is sent as 0 and Big as 1, the same codes as
                // the table's BoxType column.
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TreasureBoxPanel, (byte)m_Type, m_Diamond, m_Coin, m_TP);
            }
        }

        public void On_TouchDown(Gesture gesture)
        {
        }

        public void On_TouchUp(Gesture gesture)
        {
        }

        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
        }

        public void On_LongTap(Gesture gesture)
        {
        }
    }
}
