namespace Ixberex
{
    /// <summary>
    /// 列表的排列方向
    /// </summary>
    public enum Layout
    {
        Horizontal,
        Vertical
    }
}
