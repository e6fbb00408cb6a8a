/*
 * Flies a trail prefab from a world position to the diamond or gold counter on the top panel over
 * 0.6 seconds, then destroys it.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 奖励飞行轨迹：从奖励处飞向顶部栏的金币或钻石计数
    /// </summary>
    public class PlayRewardTrailMgr : TSingleton<PlayRewardTrailMgr>
    {
        private const string TRAIL_PREFAB = "PlayerCoinRewardTrail";
        private const float FLY_TIME = 0.6f;

        /// <summary>
        /// Diamonds fly to the diamond counter, everything else to the gold counter.
        /// </summary>
        public void PlayCoinRewDardSumTrail(long count, Vector3 position, PlayerCoinRewardTrail.RewardType type)
        {
            TopPanel top = TSingleton<TopUIPanelMgr>.S.GetTopUIPanel();
            if (top == null)
            {
                // Without a top panel there is no end point, so nothing is spawned.
                return;
            }
            Vector3 end = type == PlayerCoinRewardTrail.RewardType.Diamond ? top.GetDiamondAddEffEndPos() : top.GetCoinAddEffEndPos();
            // Parenting to the top panel keeps the trail inside that panel's UI; its position is
            // then set in world space.
            GameObject trail = Object.Instantiate(Resources.Load<GameObject>(TRAIL_PREFAB), top.transform);
            trail.transform.position = position;
            trail.transform.DOMove(end, FLY_TIME).OnComplete(() => Object.Destroy(trail));
        }
    }
}
