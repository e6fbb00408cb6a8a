/*
 * Reference-count contract: read the count, increment with AddRef, decrement with SubRef.
 */
namespace Ixberex
{
    /// <summary>
    /// 引用计数器接口
    /// </summary>
    public interface IRefCounter
    {
        int refCount { get; }

        void AddRef();

        void SubRef();
    }
}
