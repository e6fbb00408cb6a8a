/*
 * Steers the registered GravityBody objects over a sphere centred on this object. Awake gathers
 * every GravityBody in the scene and gives each one the centre. Each Update, per body, fetches its
 * waypoint position and turns it in two eased steps: first the up axis toward the outward radial,
 * then forward toward the surface heading to the waypoint. That heading is also handed to the body
 * through SetMoveDir, and the body needs it before its own Update will move it.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class GravityAttractor : MonoBehaviour
    {
        #region Parameters

        private List<GravityBody> m_GravityBodyList;

        #endregion

        #region Public Methods

        public void Clear()
        {
            m_GravityBodyList.Clear();
        }

        void Awake()
        {
            GravityBody[] bodies = GameObject.FindObjectsOfType<GravityBody>();
            m_GravityBodyList = new List<GravityBody>(bodies);

            foreach (GravityBody body in m_GravityBodyList)
            {
                body.SetWorldCenterPos(transform.position);
            }
        }

        void Update()
        {
            bool hasBodyList = (m_GravityBodyList != null) && (m_GravityBodyList.Count > 0);
            if (hasBodyList)
            {
                foreach (GravityBody body in m_GravityBodyList)
                {
                    Attract(body);
                }
            }
        }

        private void Attract(GravityBody gravityBody)
        {
            Vector3? wayPointPos = gravityBody.GetWayPointPos();
            // A null position means the body has no usable path this frame, so its rotation is
            // left alone.
            if (wayPointPos == null)
            {
                return;
            }

            Transform body = gravityBody.transform;

            //Rotate Up along with the right dir 
            Quaternion normalRotation = GetNormalRotation(body);

            // Blend rates scale with frame time. At 0.02 s per frame the up-axis blend covers 0.1
            // of the remaining turn (0.3 while the player boosts) and the forward blend covers
            // 0.02 (0.06 boosting), so the body rights itself faster than it turns.
            float boostSpdPercent = GameDataMgr.S.GetPlayerInfoData().IsBoosting() ? 3f : 1;
            // The assignment must come before GetDirRotation, because the heading is computed from
            // the already-righted forward axis.
            body.rotation = Quaternion.Slerp(body.rotation, normalRotation, 5f * boostSpdPercent * Time.deltaTime);

            //Rotate along with the way point dir
            Quaternion dirRotation = GetDirRotation(gravityBody, wayPointPos, body);
            body.rotation = Quaternion.Slerp(body.rotation, dirRotation, 1f * boostSpdPercent * Time.deltaTime);
        }

        /// <summary>
        /// Applies the same two rotations as Attract, but at once, so a body added mid-game starts
        /// upright and facing its waypoint instead of easing in.
        /// </summary>
        private void InitRotation(GravityBody gravityBody)
        {
            Vector3? wayPointPos = gravityBody.GetWayPointPos();
            if (wayPointPos == null)
            {
                return;
            }

            Transform body = gravityBody.transform;

            //Rotate Up along with the right dir 
            Quaternion normalRotation = GetNormalRotation(body);

            body.rotation = normalRotation;

            //Rotate along with the way point dir
            Quaternion dirRotation = GetDirRotation(gravityBody, wayPointPos, body);
            body.rotation = dirRotation;
        }

        private Quaternion GetDirRotation(GravityBody gravityBody, Vector3? wayPointPos, Transform body)
        {
            Vector3 fromDir = body.forward;
            Vector3 toTargetDir = (wayPointPos.Value - body.position).normalized;

            Quaternion rot = Quaternion.FromToRotation(fromDir, toTargetDir);

            Vector3 toWayPointDir = (wayPointPos.Value - transform.position).normalized;
            Vector3 toBodyDir = (body.position - transform.position);
            // Crossing the centre-to-waypoint and centre-to-body vectors gives the axis of the
            // great circle through body and waypoint. Crossing the radial with that axis gives the
            // tangent at the body, pointing along the circle toward the waypoint. If the body lies
            // on the waypoint's radial, both products are zero.
            Vector3 bodyRightDir = Vector3.Cross(toWayPointDir, toBodyDir);
            Vector3 targetDir = Vector3.Cross(toBodyDir, bodyRightDir);

            gravityBody.SetMoveDir(targetDir.normalized);

            return Quaternion.FromToRotation(body.forward, targetDir) * body.rotation;
        }

        private Quaternion GetNormalRotation(Transform body)
        {
            Vector3 toBodyDir = (body.position - transform.position).normalized;
            Vector3 bodyUpDir = body.up;

            return Quaternion.FromToRotation(bodyUpDir, toBodyDir) * body.rotation;
        }

        public void AddGravityBody(GravityBody body)
        {
            if (m_GravityBodyList.Contains(body) == false)
            {
                body.SetWorldCenterPos(transform.position);
                m_GravityBodyList.Add(body);
                InitRotation(body);
            }
        }

        public void RemoveGravityBody(GravityBody body)
        {
            if (m_GravityBodyList.Contains(body))
            {
                m_GravityBodyList.Remove(body);
            }
        }

        #endregion
    }
}
