// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch gesture events. The host's taps and
// drags come in through TouchStart/TouchMove/TouchEnd, which raise them as a finger would.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_TouchStart;
        public static event TouchHandler On_TouchDown;
        public static event TouchHandler On_TouchUp;
        public static event TouchHandler On_Drag;

        /// <summary>Stand-in only: a finger goes down at the point.</summary>
        public static void TouchStart(Vector2 position)
        {
            Input.mousePosition = position;
            Raise(On_TouchStart, position);
            Raise(On_TouchDown, position);
        }

        /// <summary>Stand-in only: the finger, still down, moves to the point.</summary>
        public static void TouchMove(Vector2 position)
        {
            Input.mousePosition = position;
            Raise(On_TouchDown, position);
            Raise(On_Drag, position);
        }

        /// <summary>Stand-in only: the finger lifts at the point.</summary>
        public static void TouchEnd(Vector2 position)
        {
            Input.mousePosition = position;
            Raise(On_TouchUp, position);
        }

        private static void Raise(TouchHandler handler, Vector2 position)
        {
            if (handler != null)
            {
                Gesture gesture = new Gesture();
                gesture.position = position;
                handler(gesture);
            }
        }
    }
}
