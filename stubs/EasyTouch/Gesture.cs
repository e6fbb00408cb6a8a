// Stand-in for EasyTouch's Gesture (HedgehogTeam.EasyTouch): the touch that a gesture event
// carries.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>Screen position of the touch.</summary>
        public Vector2 position;
    }
}
