/*
 * Marks a route point's kind; a point counts as a sub point until its m_Type is set otherwise.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 航线上的点：码头是主点（MainPoint），航线两端必须是主点
    /// </summary>
    public class WayPoint : MonoBehaviour
    {
        public enum Type
        {
            MainPoint,
            SubPoint,
        }

        public Type m_Type = Type.SubPoint;
    }
}
