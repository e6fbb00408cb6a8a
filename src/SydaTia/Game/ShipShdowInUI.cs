/*
 * Shows a ship's icon at half opacity at a given position, as the shadow left on the slot while
 * the ship is dragged.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 拖拽时留在原格子上的船影
    /// </summary>
    public class ShipShdowInUI : MonoBehaviour
    {
        [SerializeField]
        private Image m_ShipIcon;

        public void SetContent(int shipId, bool isShow, Vector3 position)
        {
            transform.position = position;
            m_ShipIcon.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(TDShipTable.GetShipData(shipId).imageAsset);
            m_ShipIcon.color = new Color(1f, 1f, 1f, 0.5f);
            // A hidden shadow still gets its icon and position set.
            gameObject.SetActive(isShow);
        }
    }
}
