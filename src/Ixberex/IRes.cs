namespace Ixberex
{
    /// <summary>
    /// 一个已加载的资源
    /// </summary>
    public interface IRes
    {
        UnityEngine.Object asset { get; }
    }
}
