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
            AddCom<GameDataMgr>();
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
            TMonoSingleton<GuideMgr>.S.StartGuide();
        }

        /// <summary>
        /// Hands over to the gameplay, then checks the offline time as a resume does, which also
        /// starts the play-time record, and the subscriber's daily bonus.
        /// </summary>
        private void OnStartProcessFinish()
        {
            Log.i("Game start complete");
            GameplayMgr gameplay = TMonoSingleton<GameplayMgr>.S;
            gameplay.InitGameplay();
            gameplay.CalcOffLineTime();
            gameplay.CheckTimeReward();
            TMonoSingleton<SubscripteMgr>.S.GetReward();
        }

        /// <summary>
        /// Tells the game that the app went to the background (true) or came back (false).
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, paused);
            TSingleton<EventSystem>.S.Send(EngineEventID.OnAfterApplicationPauseChange, paused);
        }
    }
}
