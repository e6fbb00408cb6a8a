/*
 * Camera that stands a fixed distance from the world centre and looks at it. Awake adds the Camera
 * component that the Camera property reads, so ZoomIn and ZoomOut depend on Awake having run. The
 * OnRotateToTargetPos event moves the camera in one step onto the line from the centre through a
 * target point, then answers with OnRotateToTargetPosEnd.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 主摄像机：看向世界中心，可拉近拉远，并转到要关注的位置
    /// </summary>
    public class MainCamera : TMonoSingleton<MainCamera>
    {
        private const float DISTANCE = 40f;
        private const float ZOOM_OUT_SIZE = 12f;
        private const float ZOOM_IN_SIZE = 8f;

        public bool IsForceZoomIn { get; set; }

        public Camera Camera
        {
            get { return GetComponent<Camera>(); }
        }

        private void Awake()
        {
            gameObject.AddComponent<Camera>().orthographicSize = ZOOM_OUT_SIZE;
            // With Vector3.back this places the camera at (0, 0, -40).
            transform.position = Vector3.back * DISTANCE;
            TSingleton<EventSystem>.S.Register(EventID.OnRotateToTargetPos, OnRotateToTargetPos);
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnRotateToTargetPos, OnRotateToTargetPos);
        }

        public void ZoomIn()
        {
            Camera.orthographicSize = ZOOM_IN_SIZE;
        }

        public void ZoomOut()
        {
            Camera.orthographicSize = ZOOM_OUT_SIZE;
        }

        /// <summary>
        /// Turns round the world centre until the position (sent with the event) faces the
        /// camera, then sends OnRotateToTargetPosEnd.
        /// </summary>
        private void OnRotateToTargetPos(int key, params object[] param)
        {
            Vector3 center = WorldController.S.transform.position;
            Vector3 dir = ((Vector3)param[0] - center).normalized;
            // Example: centre (0,0,0) and target (3,4,0) give dir (0.6,0.8,0), so the camera moves
            // to (24,32,0). A target at the centre gives a zero dir and leaves the camera on the
            // centre.
            transform.position = center + dir * DISTANCE;
            transform.LookAt(center);
            TSingleton<EventSystem>.S.Send(EventID.OnRotateToTargetPosEnd);
        }
    }
}
