using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 游戏入口：挂在启动场景的根物体上，运行启动流程，各模块作为组件挂在这个物体上
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
        public static GameMgr S = null;

        private void Awake()
        {
            S = this;
        }

        private void Start()
        {
            AddCom<StartProcessModule>().StartProcess(OnStartProcessFinish);
        }

        public T AddCom<T>() where T : Component
        {
            return gameObject.AddComponent<T>();
        }

        public void StartGuide()
        {
        }

        private void OnStartProcessFinish()
        {
            Log.i("Game start complete");
        }
    }
}
