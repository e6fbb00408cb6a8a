/*
 * Moves one object along a chain of waypoints while keeping it on a sphere of radius worldRadius *
 * 0.5 around a centre set by the attractor. GetWayPointPos projects the current waypoint onto that
 * sphere. Once the object is close enough, it advances along the Path or asks PathMgr for the next
 * path. Update steps along the move direction supplied by GravityAttractor and re-projects onto
 * the sphere. Until SetPathAndWayPoint gives it a path, Update returns without moving.
 */
using System;
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
    public class GravityBody : MonoBehaviour
    {
        public struct GravityData
        {
            public float moveSpd;
            public float worldRadius;
            public float toWayPointMinDistance;
        }

        #region Parameters

        private GravityData m_GravityData;

        private Path m_CurPath;

        private WayPoint m_CurWayPoint;

        private int m_CurWayPointIndex = -1;

        private bool m_IsForwardPath = true;

        private Vector3 m_WorldCenterPos;

        private bool m_IsFreezed;

        public bool IsFreezed
        {
            get { return m_IsFreezed; }
            set { m_IsFreezed = value; }
        }

        #endregion

        #region Handle Gravity

        void Start()
        {

        }

        public void SetPathAndWayPoint(Path path, bool isForwardPath, WayPoint spawnWayPoint)
        {
            m_CurPath = path;
            m_CurWayPoint = spawnWayPoint;
            m_IsForwardPath = isForwardPath;
        }

        private Vector3 GetWayPointPosition(WayPoint wp)
        {
            // Example: with the centre at the origin, worldRadius 100 and a waypoint at (0, 80,
            // 0), the result is (0, 50, 0). Only the waypoint's direction matters, not its
            // distance.
            return m_WorldCenterPos + m_GravityData.worldRadius * 0.5f * (wp.transform.position - m_WorldCenterPos).normalized;
        }

        public void SetWorldCenterPos(Vector3 pos)
        {
            m_WorldCenterPos = pos;
        }

        public Vector3? GetWayPointPos()
        {
            try
            {
                if (m_CurPath == null || m_CurPath.IsEmpty())
                {
                    return null;
                }                

                WayPoint curWayPoint = m_CurWayPoint;
                Vector3 targetPos = GetWayPointPosition(curWayPoint);

                // Arrival is judged against the projected position, not the raw waypoint.
                if (Vector3.Distance(transform.position, targetPos) < m_GravityData.toWayPointMinDistance)
                {
                    curWayPoint = m_CurPath.FindNextWayPoint(m_IsForwardPath, curWayPoint);
                    if (curWayPoint == null)
                    {
                        // The end of the current path in this direction has been reached, so
                        // PathMgr picks a continuation from the waypoint just reached. If it
                        // returns the same path the body turns back along it; otherwise the body
                        // adopts the new path and its direction.
                        var nextPathPair = TMonoSingleton<PathMgr>.S.FindNextPath(m_CurPath, m_CurWayPoint);
                        if (nextPathPair == null)
                        {
                            Log.w("Error! Can't find next path");
                            return null;
                        }

                        if (m_CurPath.Equals(nextPathPair.Value.Value))
                        {
                            m_IsForwardPath = !m_IsForwardPath;
                        }
                        else
                        {
                            m_IsForwardPath = nextPathPair.Value.Key;
                            m_CurPath = nextPathPair.Value.Value;
                        }
                        
                        // The lookup starts from m_CurWayPoint, the waypoint just reached, so that
                        // waypoint has to belong to the chosen path as well.
                        curWayPoint = m_CurPath.FindNextWayPoint(m_IsForwardPath, m_CurWayPoint);
                    }
                }

                m_CurWayPoint = curWayPoint;
                targetPos = GetWayPointPosition(curWayPoint);

                return targetPos;
            }
            catch (System.Exception e)
            {
                // Any exception in the lookup, including one from a missing waypoint, is logged
                // and treated like having no target.
                Log.e("GetWayPointPos error : " + e.ToString());
                return null;
            }
           
        }

        private Vector3? m_MoveDir;

        private void OnDrawGizmos()
        {
            if (m_CurWayPoint == null)
            {
                return;
            }

            Gizmos.color = Color.red;
            // Marks the raw waypoint, not its projected position on the sphere.
            Gizmos.DrawSphere(m_CurWayPoint.transform.position, 0.5f);


            if (m_MoveDir != null)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawLine(transform.position, transform.position + m_MoveDir.Value * 30);
            }
        }

        void Update()
        {            
            Vector3? targetPos = GetWayPointPos();
            if (targetPos == null)
            {
                return;
            }

            if (m_MoveDir == null)
            {
                return;
            }

            if (m_IsFreezed.Equals(true))
            {
                return;
            }
  
            // Example: moveSpd 10 at 0.02 s per frame steps 0.2 units along the tangent, or 0.3
            // while boosting. The next line pulls the point back onto the sphere, so the body
            // slides over the surface rather than drifting off it.
            float boostSpdPercent = GameDataMgr.S.GetPlayerInfoData().IsBoosting() ? 1.5f : 1;
            Vector3 moveToPos = transform.position + m_MoveDir.Value.normalized * m_GravityData.moveSpd * boostSpdPercent * Time.deltaTime;
            Vector3 alignPos = m_WorldCenterPos + (moveToPos - m_WorldCenterPos).normalized * m_GravityData.worldRadius * 0.5f;

            transform.position = alignPos;
        }

        public void SetMoveDir(Vector3 dir)
        {           
            m_MoveDir = dir;
        }

        public void SetGravityData(GravityData data)
        {
            m_GravityData = data;
        }

        #endregion
    }
}
