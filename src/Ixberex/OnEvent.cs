namespace Ixberex
{
    /// <summary>
    /// 事件回调：事件 ID 和发送时附带的参数
    /// </summary>
    public delegate void OnEvent(int key, params object[] param);
}
