/*
 * On Awake, queues the resource named by each ConstType entry's Const table value on one loader
 * and loads them all synchronously.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 公共资源模块：启动时预先加载常量表中的公共音效和音乐
    /// </summary>
    public class CommonResModule : MonoBehaviour
    {
        private void Awake()
        {
            ResLoader loader = ResLoader.Allocate("CommonRes");
            foreach (ConstType key in Enum.GetValues(typeof(ConstType)))
            {
                loader.Add2Load(TDConstTable.QueryString(key));
            }
            loader.LoadSync();
        }
    }
}
