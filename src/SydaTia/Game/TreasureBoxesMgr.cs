using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 宝箱管理
    /// </summary>
    public class TreasureBoxesMgr : TSingleton<TreasureBoxesMgr>
    {
        public void Init()
        {
        }

        public void BoxCollected()
        {
        }
    }
}
