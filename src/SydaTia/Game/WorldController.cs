using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 世界（星球）的根：位置即世界中心，船、码头、怪物都挂在它下面
    /// </summary>
    public class WorldController : MonoBehaviour
    {
        public static WorldController S = null;

        /// <summary>
        /// Ships, harbors and monsters sit at half this radius from the centre.
        /// </summary>
        private const float WORLD_RADIUS = 20f;

        private void Awake()
        {
            S = this;
        }

        public float GetWorldRadius()
        {
            return WORLD_RADIUS;
        }

        /// <summary>
        /// Removes everything the current world holds (its ships, harbors, paths and the sea),
        /// ready for the next world.
        /// </summary>
        public void Clear()
        {
            GetComponent<GravityAttractor>().Clear();
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
