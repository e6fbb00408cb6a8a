namespace Ixberex
{
    /// <summary>
    /// 内购模块
    /// </summary>
    public class PurchaseModule : TSingleton<PurchaseModule>
    {
        public void Init()
        {
        }
    }
}
