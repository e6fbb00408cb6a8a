/*
 * Keeps a world-space HP bar turned toward the main camera after each frame's movement, and shows
 * remaining HP by stretching a sprite's x scale. The camera is found at Start and again whenever
 * the reference is lost.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class MonsterHPBar : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer m_HpBar;

        private Camera m_MainCamera;

        void Start()
        {
            SetMainCamera();
        }

        void LateUpdate()
        {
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

        public void SetHpBar(float percent)
        {
            if (m_HpBar)
            {
                // percent 0.5 gives half width; nothing changes if no sprite is assigned.
                m_HpBar.transform.localScale = new Vector3(percent,1f,1f);
            }
        }
    }
}
