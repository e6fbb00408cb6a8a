using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 列表中的一个格子；USimpleListView 用它作为模板复制出每一行
    /// </summary>
    public class UListItemView : MonoBehaviour
    {
    }
}
