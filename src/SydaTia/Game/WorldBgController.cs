using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界背景：每个世界有自己的背景图（WorldBg1、WorldBg2……）
    /// </summary>
    public class WorldBgController : TMonoSingleton<WorldBgController>
    {
        /// <summary>
        /// Shows the background of the current world.
        /// </summary>
        public void Init()
        {
            SpriteRenderer bg = GetComponent<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
            bg.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName("WorldBg" + GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
        }
    }
}
