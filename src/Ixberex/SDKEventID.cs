namespace Ixberex
{
    /// <summary>
    /// SDK 事件ID；从 20000 开始，与游戏和引擎的事件 ID 不冲突
    /// </summary>
    public enum SDKEventID
    {
        /// <summary>
        /// Sent with the product id when a purchase has gone through.
        /// </summary>
        OnPurchaseSuccess = 20000,
    }
}
