namespace Ixberex
{
    /// <summary>
    /// 广告管理
    /// </summary>
    public class AdsMgr : TSingleton<AdsMgr>
    {
        public void InitAllAdData()
        {
        }
    }
}
