/*
 * Turns a marker to face the main camera after each frame's movement, but only while m_Show is
 * true. The camera is looked up at Start and again whenever the reference is lost.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class QuestionMark : MonoBehaviour
    {
        private Camera m_MainCamera;

        private bool m_Show;
        private Harbor m_ToUnlockHarbor;

        // Use this for initialization
        void Start ()
        {
            SetMainCamera();
        }

        void LateUpdate()
        {
            if (!m_Show)
                return;
            if (m_MainCamera == null)
            {
                SetMainCamera();
            }
            transform.LookAt(m_MainCamera.transform.position, Vector3.up);
        }

        private void SetMainCamera()
        {
            m_MainCamera = FindObjectOfType<MainCamera>().GetComponent<Camera>();
        }
    }
}
