using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Transform 的扩展方法
    /// </summary>
    public static class TransformExtension
    {
        /// <summary>
        /// The transform's RectTransform (UI objects have one).
        /// </summary>
        public static RectTransform rectTransform(this Transform transform)
        {
            return (RectTransform)transform;
        }

        /// <summary>
        /// The direct children, in order.
        /// </summary>
        public static List<Transform> GetChildTrsList(this Transform transform)
        {
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }
            return children;
        }
    }
}
