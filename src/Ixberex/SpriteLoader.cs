/*
 * Loads a sprite from Resources at the path ResMgr gives for its name; a missing sprite logs a
 * warning and returns null.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 按名字加载精灵图
    /// </summary>
    public class SpriteLoader : TMonoSingleton<SpriteLoader>
    {
        public Sprite GetSpriteByName(string spriteName)
        {
            Sprite sprite = Resources.Load<Sprite>(TMonoSingleton<ResMgr>.S.GetResPath(spriteName));
            if (sprite == null)
            {
                Log.w("Sprite not found: " + spriteName);
            }
            return sprite;
        }
    }
}
