// Stand-ins for Unity's asset types: TextAsset holds a file's bytes; Sprite, Texture and
// AudioClip are blank placeholders that carry only their names.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }
    }

    public class Texture : Object
    {
        public int width = 100;
        public int height = 100;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0f, 0f, 100f, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.name = texture == null ? "Sprite" : texture.name;
            sprite.rect = rect;
            return sprite;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }
}
