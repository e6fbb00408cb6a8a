namespace Ixberex
{
    /// <summary>
    /// 无参数无返回值的回调
    /// </summary>
    public delegate void Run();
}
