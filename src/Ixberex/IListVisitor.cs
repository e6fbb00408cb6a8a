/*
 * Generic visitor receiving one element of type T per Visit call.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// List访问接口
    /// </summary>
    public interface IListVisitor<T>
    {
        void Visit(T data);
    }
}
