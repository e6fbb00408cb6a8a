/*
 * Receives EasyTouch gesture callbacks for touch start, down, up, drag and long tap; drag also
 * reports whether the touch began over UI.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public interface IInputObserver
    {
        void On_TouchStart(HedgehogTeam.EasyTouch.Gesture gesture);
        void On_TouchDown(HedgehogTeam.EasyTouch.Gesture gesture);
        void On_TouchUp(HedgehogTeam.EasyTouch.Gesture gesture);
        void On_Drag(HedgehogTeam.EasyTouch.Gesture gesture, bool isTouchStartFromUI);
        void On_LongTap(HedgehogTeam.EasyTouch.Gesture gesture);
    }
}
