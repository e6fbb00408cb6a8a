using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 实体的表现（动画、移动效果）
    /// </summary>
    public class EntityView : MonoBehaviour
    {
    }
}
