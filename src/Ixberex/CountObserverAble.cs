/*
 * Contract exposing only a read-only current integer count.
 */
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Count接口
    /// </summary>
    public interface CountObserverAble
    {
        int currentCount { get; }
    }
}
