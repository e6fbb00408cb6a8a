namespace Ixberex
{
    /// <summary>
    /// 二叉树元素接口
    /// </summary>
    public interface IBinarySearchTreeElement
    {
        /// <summary>
        /// This is the key the tree orders by; keep it unchanged while the element is stored.
        /// </summary>
        float SortScore { get; }
    }
}
