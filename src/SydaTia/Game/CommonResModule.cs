using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 公共资源模块
    /// </summary>
    public class CommonResModule : MonoBehaviour
    {
    }
}
