/*
 * Draws one ship slot in the collection list, showing either the ship's image with its bought
 * count or a locked overlay. The image is loaded by its asset name from the ship table. Loading
 * goes through a ResLoader created on first use and returned to its cache when the object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class ShipBoughtInfoIcon : MonoBehaviour
    {
        [SerializeField]
        private Text m_ShipBoughtNumText;
		[SerializeField]
		private Image m_ShipIcon;
		/// <summary>
		/// ShowLocked turns the overlay on and hides the ship icon; ShowUnlocked turns the overlay
		/// off.
		/// </summary>
		[SerializeField]
		private Image m_ShipLockedIcon;

		private ResLoader m_resLoader;
        /// <summary>
        /// It stays -1 until ShipInfoTab assigns the ship id; ShowUnlocked looks up the ship table
        /// by this id.
        /// </summary>
        private int m_ShipId = -1;

		public int ShipId
		{
            get
            {
                return m_ShipId;
            }
            set
            {
                m_ShipId = value;
            }
		}

		public void ShowUnlocked(int boughtNum)
		{
			m_ShipLockedIcon.gameObject.SetActive(false);
			m_ShipIcon.gameObject.SetActive(true);
            // Each call loads the texture again and creates a new Sprite from it.
            m_ShipIcon.sprite = GetTextureByName(TDShipTable.GetShipData(m_ShipId).imageAsset);
			m_ShipBoughtNumText.text = boughtNum.ToString();
            // A count above zero gets one text color; zero gets the same color ShowLocked uses.
            if (boughtNum > 0)
            {
                m_ShipBoughtNumText.color = Helper.String2ColorHex("78FFB1FF");
            }
            else
            {
                m_ShipBoughtNumText.color = Helper.String2ColorHex("3D8EFDFF");
            }
		}

		public void ShowLocked()
		{
            print("locked");
			m_ShipLockedIcon.gameObject.SetActive(true);
			m_ShipIcon.gameObject.SetActive(false);
			// A locked slot always shows a count of 0.
			m_ShipBoughtNumText.text = 0.ToString();
            m_ShipBoughtNumText.color = Helper.String2ColorHex("3D8EFDFF");
		}

		public Sprite GetTextureByName(string _strIconName)
		{
            // The loader is created on the first load and reused for every later load by this
            // icon.
            if (m_resLoader == null)
            {
                m_resLoader = ResLoader.Allocate ("ShipItemResLoader");
            }
            Object asset = m_resLoader.LoadSync (_strIconName);

            // The asset has to be a Texture2D; the sprite covers the whole texture with its pivot
            // at the centre.
            Texture2D texture2D = asset as Texture2D;

            return Sprite.Create (texture2D, new Rect(0,0,texture2D.width,texture2D.height), new Vector2(0.5f, 0.5f));   
		}

		private void OnDestroy()
		{
			if (m_resLoader != null)
			{
				// The loader goes back to its cache and the field is cleared.
				m_resLoader.Recycle2Cache();
				m_resLoader = null;
			}
		}
    }
}
