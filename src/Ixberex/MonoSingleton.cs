using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// MonoBehaviour 单例的基类，记录应用是否正在退出
    /// </summary>
    public class MonoSingleton : MonoBehaviour
    {
        /// <summary>
        /// Set once the application starts quitting, so teardown code can skip singletons that
        /// may already be gone.
        /// </summary>
        public static bool isApplicationQuit = false;

        private void OnApplicationQuit()
        {
            isApplicationQuit = true;
        }
    }
}
