using UnityEngine;

namespace Ixberex
{
    public enum BackKeyCodeResult
    {
        NONE, // 只是给注释用，防止框架没有没有初始化，导致中间状态带来的影响
        /// <summary>
        /// Values are sequential, not flags, so BLOCK and PROCESS cannot be combined with |.
        /// </summary>
        BLOCK, //block backkey
        PROCESS, //process backkey,but not block
        PROCESS_AND_BLOCK //both of them
    }
}
