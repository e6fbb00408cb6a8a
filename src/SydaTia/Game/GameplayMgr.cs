/*
 * Drives game startup and the session bookkeeping around it. InitGameplay loads config tables and
 * player data, starts each manager, loads the world, registers events and opens the first panels.
 * While playing, a repeating timer saves data and stamps the last play time. On resume, the gap
 * since that stamp becomes the offline time, clamped by the player's level, and it may open the
 * offline-earnings panel once an ad is ready. Event handlers track whether an ad is being watched.
 * When a new world unlocks, they report the play time, clear ships and harbor, and switch worlds.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class GameplayMgr : TMonoSingleton<GameplayMgr>
	{
		[SerializeField] private Transform m_EntityRoot;
		[SerializeField] private GameObject m_Water;

		private int m_GameplayTimer;
		/// <summary>
		/// Id of the timer that waits for an ad before opening the offline-earnings panel; it is -1
		/// until one is posted.
		/// </summary>
		private int m_AdTimerId = -1;

		/// <summary>
		/// Seconds between the last saved play stamp and the latest CalcOffLineTime; it is read
		/// only through OffLineTime, which clamps it.
		/// </summary>
		private int m_OffLineTime;
		private bool m_IsBgMusicPlaying;

		/// <summary>
		/// Set from the OnWatchingAD event; while it is true, a resume is not counted as a return
		/// from offline.
		/// </summary>
		private bool m_IsWatchingAD;

		public static bool s_UseMultiSceneMode = false;

		private int GetShowTimeRewardMinTime {
			get {
				// Offline seconds must exceed this configured value, not merely equal it, before
				// the reward panel is considered.
				return TDGlobalConfigTable.GetOfflineLeastTime();
			}
		}
			
        /// <summary>
        /// 计算杀进程时间
        /// </summary>
		public void CalcOffLineTime()
		{
			// On a first run with no saved stamp nothing is computed, so m_OffLineTime keeps its
			// previous value.
			string timeBefore = GameData.LastPlayTimeString;
			if (!string.IsNullOrEmpty (timeBefore)) {
				DateTime timeStampOrigin = new DateTime (1970, 1, 1, 0, 0, 0, 0);
				string timeNow = UnityExtensions.GetTimeStamp ();
				if (!String.IsNullOrEmpty (timeNow)) {
					// The new stamp is stored before the gap is worked out, so a second call right
					// after this one measures from now.
					GameData.LastPlayTimeString = timeNow;

					long timeBeforeLong;
					// The saved stamp is read as milliseconds since the Unix epoch; if it fails to
					// parse it becomes 0, which gives a very large gap that OffLineTime later
					// caps.
					long.TryParse (timeBefore, out timeBeforeLong);
					DateTime timeNowDate = System.DateTime.UtcNow;
					DateTime timeBeforeDate = timeStampOrigin.AddMilliseconds(timeBeforeLong);
					// Example: a stamp 90,000 ms before UtcNow gives 90 seconds, while a device
					// clock set back gives a negative value.
					m_OffLineTime = (int)(timeNowDate - timeBeforeDate).TotalSeconds;
				}
			}
		}

        /// <summary>
        /// 获取离线时间
        /// </summary>
		public int OffLineTime
		{
			get{
				int level = GameDataMgr.S.GetPlayerInfoData().Level;
				int maxTime = TDLevelTable.GetData(level).offlineTimeLimit;
				// Clamping writes back into the field, so later reads see the capped value; a
				// limit of 7200 turns 9000 into 7200, and a negative gap becomes 0.
				if (m_OffLineTime > maxTime) {
					m_OffLineTime = maxTime;
				}
				if (m_OffLineTime < 0) {
					m_OffLineTime = 0;
				}
				return m_OffLineTime;
			}
		}

		protected void OnApplicationPauseChange(int key, params object[] args)
		{
			// args[0] is cast to bool, so the event must carry the pause state first; only the
			// resume case (false) does anything.
			bool pauseStatus = (bool)args [0];
			if (pauseStatus == false) {
				Log.i ("Game Unpause.");     // 注意！这个方法串接了一系列未知逻辑，应避免与启动方法的逻辑耦合在一起

                // 因观看广告而产生的离线状态不考虑
                if (m_IsWatchingAD) {
                    Log.w("Is watching ad, OfflineEarnPanel should not prop");
                    return;
                }

                // The offline gap has to be recalculated before CheckTimeReward reads it through
                // OffLineTime.
                CalcOffLineTime();
                CheckTimeReward();
               
			}
		}

		public void InitGameplay()
		{
            // 读所有基本数据（最好都在资源加载前做掉）
			TDTalentTable.Init();
			TDTreasureBoxConfigTable.Init();

			// 初始化GameDataMgr：里面会涉及到玩家存档数据
			GameDataMgr.S.Init();
            		
			TMonoSingleton<EffectMgr>.S.Init();

			// 初始化船相关
			TMonoSingleton<ShipsMgr>.S.Init();			

			// 初始化怪物相关
			TSingleton<MonstersMgr>.S.Init();

			// 初始化宝箱相关
			TSingleton<TreasureBoxesMgr>.S.Init();
			
			// 初始化WorldBgController
			WorldBgController.S.Init();
					
			TSingleton<TPMgr>.S.Init();

            // Guide-step reporting is subscribed before StartGuide runs below, so steps finished
            // from then on reach analytics.
            TMonoSingleton<GuideAnalysis>.S.Init();

            TMonoSingleton<TimeRecordMgr>.S.Init();

			TSingleton<MysteryShopMgr>.S.Init();

            TSingleton<UILoader>.S.Init();

			TSingleton<I18Mgr>.S.SwitchLanguage(SystemLanguage.English);

            // 加载世界场景
            LoadWorldScene ();
     
			// 注册事件
			RegisterEvent();

			TSingleton<EventSystem> .S.Send<EngineEventID>(EngineEventID.OnAchievementComplate);
			//关闭开始界面
			TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.LogoPanel);

			GameMgr.S.StartGuide();
			TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.TopPanal);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MainGamePanel);
		}

		/// <summary>
		/// Called from InitGameplay only after the world is loaded, so pause and world-unlock
		/// events sent before that point are not handled here.
		/// </summary>
		private void RegisterEvent()
		{
            TSingleton<EventSystem> .S.Register<EngineEventID>(EngineEventID.OnApplicationPauseChange, OnApplicationPauseChange);
            TSingleton<EventSystem> .S.Register<EventID>(EventID.OnNewWorldUnlocked, HandleEvent);
            TSingleton<EventSystem> .S.Register<EventID>(EventID.OnWatchingAD, HandleEvent);
		}

        /// <summary>
        /// 加载当前世界（其实是GameplayMgr自己的工作）
        /// 创建Ask资源：WorldScene
        /// 播放游戏背景音乐
        /// 开始播放海浪音效
        /// </summary>
        private void LoadWorldScene()
        {
            TSingleton<WorldLoader>.S.LoadWorld(m_EntityRoot);
            
			TSingleton<MusicMgr>.S.PlayBgMusic();
			TSingleton<MusicMgr>.S.StartPlayWaveSound();
        }

        public void CheckTimeReward( )
		{
			int offlineSeconds = OffLineTime;           
            Log.i("GamePlayerMgr, ship count is: " + GameDataMgr.S.GetShipInUseData().GetShipListInWorld().Count + 
                " offline time is: " + offlineSeconds);

            // All three conditions must hold: enough offline time, at least one ship placed in the
            // world, and guide step 3 finished; otherwise only time recording restarts.
            if (offlineSeconds > GetShowTimeRewardMinTime && 
                GameDataMgr.S.GetShipInUseData().GetShipListInWorld().Count > 0 &&  
                TMonoSingleton<GuideMgr>.S.IsGuideFinish(3)) {
			
                // 当离线时间到达足够长，且至少有一只被放置在世界里的船，则显示离线奖励界面
                if ( TSingleton<AdsMgrExtend>.S.CheckAdsIsReady()) {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PopEarnPanel, offlineSeconds); //主UI打开离线奖励
                }
                else {
                    // With no ad ready, a timer keeps checking, and the first tick that finds one
                    // opens the panel and cancels the timer through m_AdTimerId; offlineSeconds is
                    // captured, so the panel gets the value from this call.
                    m_AdTimerId = TMonoSingleton<Timer>.S.Post2Really(index => {
                        if (TSingleton<AdsMgrExtend>.S.CheckAdsIsReady()) {
                            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PopEarnPanel, offlineSeconds);
                            TMonoSingleton<Timer>.S.Cancel(m_AdTimerId);
                        }
                    }, 1, 5);
                }
			}


			// This runs whether or not the panel opened, and it overwrites the last play stamp at
			// once, so the next offline gap is measured from here.
			StartTimeRecord();
		}

		private void StartTimeRecord()
		{
			// Saves and stamps immediately, then again on the repeating timer, which replaces the
			// one an earlier start left running.
			OnGameTimeRecord (0);
			TMonoSingleton<Timer>.S.Cancel(m_GameplayTimer);
			m_GameplayTimer =TMonoSingleton<Timer>.S.Post2Really(OnGameTimeRecord, 60f, -1);
		}

		private void OnGameTimeRecord(int count)
		{
			Log.i("OnGameTimeRecord : " + count);

			// Data is saved first, and the stamp is written only when a non-empty timestamp string
			// comes back.
			GameDataMgr.S.Save ();
            string time = UnityExtensions.GetTimeStamp();
            if (!String.IsNullOrEmpty(time))
            {
                GameData.LastPlayTimeString = time;
            }
		}


		private void AnalysisPassWorldTime(int worldIndex)
		{
			try{
				long totalCostSec = GameDataMgr.S.GetPlayerInfoData().GetTotalPlayTime();
				// Total play seconds are divided by 60 in double precision; for example, 150
				// seconds gives 2.5 minutes.
				float costMin = (float)(totalCostSec / 60d);
                TMonoSingleton<DataAnalysisMgr>.S.CustomValueEvent("WorldDone" + worldIndex, costMin);
			}
			catch(Exception e){
				Log.i("AnalysisPassWorldTime error:" + e);
			}
		}

		private void HandleEvent(int eventId, params object[] param)
		{
            if (eventId.Equals((int)EventID.OnNewWorldUnlocked)) {

                // The event must carry exactly one argument, the index of the world just passed,
                // which is cast to int.
                if (param == null || param.Length != 1) {
                    return;
                }
                int passedWorldIndex = (int)param[0];
                AnalysisPassWorldTime( passedWorldIndex );
            
                // 清理当前世界
                TMonoSingleton<ShipsMgr>.S.Clear();
                TMonoSingleton<HarborMgr>.S.Clear();

                // Invoke不支持wait forever
                this.CallWithDelay(delegate {
                    TSingleton<WorldLoader> .S.ChangeWorld();
                }, -1f);
            }
            else if (eventId.Equals((int)EventID.OnWatchingAD)) {
                if (param == null || param.Length != 1) {
                    Log.w("Handle msg OnWatchingAD, but param pattern wrong!");
                    return;
                }
                // The flag keeps the last value sent, and OnApplicationPauseChange reads it on
                // every resume.
                m_IsWatchingAD = (bool)param[0];
            }
		}

	}
}
