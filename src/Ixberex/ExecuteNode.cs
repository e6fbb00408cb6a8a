/*
 * Base for startup steps: subclasses override the empty hooks and, through the protected setter,
 * set isFinish themselves.
 */
namespace Ixberex
{
    /// <summary>
    /// 启动流程的一个节点：开始时调用一次 OnBegin，之后每帧调用 OnExecute，直到 isFinish
    /// </summary>
    public class ExecuteNode
    {
        public bool isFinish { get; protected set; }

        public virtual void OnBegin()
        {
        }

        public virtual void OnExecute()
        {
        }
    }
}
