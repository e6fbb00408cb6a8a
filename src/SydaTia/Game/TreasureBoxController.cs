using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界中的宝箱
    /// </summary>
    public class TreasureBoxController : MonoBehaviour
    {
        public enum BoxType : byte
        {
            Small,
            Big,
        }
    }
}
