/*
 * Adds one second of play time to the player data on each timer tick, and reads the saved total
 * back.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 游戏时长记录：在线时每秒累加到玩家数据中
    /// </summary>
    public class TimeRecordMgr : TMonoSingleton<TimeRecordMgr>
    {
        private int m_TimerId = -1;

        public void Init()
        {
            // Only the first Init posts a timer, given that Post2Really returns a non-negative id;
            // later calls keep the one timer.
            if (m_TimerId < 0)
            {
                m_TimerId = Timer.S.Post2Really(t => GameDataMgr.S.GetPlayerInfoData().AddPlayTime(1), 1f, -1);
            }
        }

        /// <summary>
        /// Seconds played in all.
        /// </summary>
        public long GameTotalTime()
        {
            return GameDataMgr.S.GetPlayerInfoData().GetTotalPlayTime();
        }
    }
}
