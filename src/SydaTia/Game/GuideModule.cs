using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导模块：启动时登记引导的触发器
    /// </summary>
    public class GuideModule : MonoBehaviour
    {
    }
}
