/*
 * Switches drag input on through the InputMgr singleton as soon as this module wakes.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 输入模块：启动时建立触摸输入
    /// </summary>
    public class InputModule : MonoBehaviour
    {
        private void Awake()
        {
            TMonoSingleton<InputMgr>.S.IsDragEnabled = true;
        }
    }
}
