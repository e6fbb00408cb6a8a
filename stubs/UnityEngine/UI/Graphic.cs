// Stand-ins for UnityEngine.UI's graphics: Graphic, Text and Image keep what the game sets on them
// (the host's screen command prints the texts).
using System;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
            RectTransform rect = transform as RectTransform;
            if (rect != null && sprite != null)
            {
                rect.sizeDelta = sprite.rect.size;
            }
        }
    }
}
