namespace Ixberex
{
    /// <summary>
    /// 界面节点查找器，触发器用它定位界面上的节点
    /// </summary>
    public interface IUINodeFinder
    {
    }
}
