/*
 * Holds an ordered list of waypoints forming one route. It answers which waypoint follows a given
 * one in either direction and reports whether the route is unlocked. GravityBody walks these lists
 * through FindNextWayPoint; a null answer means the end of the route in that direction and makes
 * the body ask PathMgr for another path. Both ends are expected to be MainPoint waypoints, which
 * Start checks by logging only.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class Path : MonoBehaviour
    {
        public bool m_IsUnLocked;
        public Color m_PathColor = Color.white;
        public List<WayPoint> m_WayPointList = new List<WayPoint>();

        #region Handle WayPoint Data

        void Start()
        {
            CheckStartAndEndPoint();
        }

        private void CheckStartAndEndPoint()
        {
            if (m_WayPointList.Count > 0)
            {
                WayPoint startWayPoint = m_WayPointList[0];
                WayPoint endWayPoint = m_WayPointList[m_WayPointList.Count - 1];
                if (startWayPoint.m_Type != WayPoint.Type.MainPoint)
                {
                    Log.e(gameObject.name + " start way point is not MainWayPoint");
                }

                if (endWayPoint.m_Type != WayPoint.Type.MainPoint)
                {
                    Log.e(gameObject.name + " end way point is not MainWayPoint");
                }
            }
        }

        public WayPoint FindNextWayPoint(bool isForwardPath, WayPoint curWayPoint)
        {
            if (isForwardPath)
            {
                return FindNextPointForward(curWayPoint);
            }
            else
            {
                return FindNextPointBackward(curWayPoint);
            }
        }

        /// <summary>
        /// Linear search by Equals, where the first match wins if a waypoint is listed twice. The
        /// last waypoint, or one not in the list, gives null.
        /// </summary>
        private WayPoint FindNextPointForward(WayPoint curPoint)
        {
            for (int i = 0; i < m_WayPointList.Count; ++i)
            {
                if (curPoint.Equals(m_WayPointList[i]))
                {
                    if (i < m_WayPointList.Count - 1)
                    {
                        return m_WayPointList[i + 1];
                    }
                    else
                        return null;
                }
            }

            return null;
        }

        private WayPoint FindNextPointBackward(WayPoint curPoint)
        {
            // The loop stops before index 0, so the first waypoint falls through to the final
            // null, the same answer as reaching the start of the route. With duplicates, the last
            // match wins.
            for (int i = m_WayPointList.Count -1; i > 0; --i)
            {
                if (curPoint.Equals(m_WayPointList[i]))
                {
                    if (i > 0)
                    {
                        return m_WayPointList[i - 1];
                    }
                    else
                        return null;
                }
            }

            return null;
        }

        public bool IsForwardPath(WayPoint startPoint)
        {
            if (m_WayPointList == null || m_WayPointList.Count == 0)
            {
                Log.w("Way point list is empty!");
                return false;
            }
            if (startPoint.m_Type != WayPoint.Type.MainPoint)
            {                
                Log.w("Start point should be MainPoint type!");               
                return false;
            }

            if (startPoint.Equals(m_WayPointList[0]))
            {
                return true;
            }
            else if (startPoint.Equals(m_WayPointList[m_WayPointList.Count - 1]))
            {
                return false;
            }

            // A MainPoint that is in the list but not an end, or not in the list at all, also
            // counts as forward.
            return true;
        }

        public bool IsEmpty()
        {
            return m_WayPointList == null || m_WayPointList.Count == 0;            
        }

        /// <summary>
        /// Throws if the list is empty, so IsEmpty can be checked first.
        /// </summary>
        public WayPoint GetStartWayPoint()
        {
            return m_WayPointList[0];
        }

        public WayPoint GetEndWayPoint()
        {
            return m_WayPointList[m_WayPointList.Count-1];
        }

        public void SetUnlocked()
        {
            m_IsUnLocked = true;
        }

        public void CheckUnlocked()
        {
            var startWayPoint = GetStartWayPoint();
            var endWayPoint = GetEndWayPoint();

            var startHarbor = startWayPoint.GetComponent<Harbor>();
            var endHarbor = endWayPoint.GetComponent<Harbor>();

            // Both end waypoints need a Harbor component. This only ever sets the flag; it does
            // not clear it when a harbour is locked.
            if (startHarbor.IsUnlocked && endHarbor.IsUnlocked)
            {
                SetUnlocked();
            }
        }
        #endregion

        #region Draw view
        void OnDrawGizmos()
        {
            Gizmos.color = m_PathColor;
            // Unlocked paths draw black at runtime; in the editor the path colour is always used.
            if (Application.isPlaying && m_IsUnLocked)
            {
                Gizmos.color = Color.black;
            }

            if (m_WayPointList.Count < 2)
            {
                return;
            }

            for (int i = 1; i < m_WayPointList.Count; ++i)
            {
                Gizmos.DrawLine(m_WayPointList[i - 1].transform.position, m_WayPointList[i].transform.position);
            }
        }
        #endregion
    }
}
