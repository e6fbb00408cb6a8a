using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 合并特效：在格子上播放，播完后通知生成合并出的新船，然后回收
    /// </summary>
    public class ShipMergeEff : MonoBehaviour
    {
        private const float MERGE_TIME = 0.3f;
        private const float FIRST_MERGE_TIME = 0.6f;

        /// <summary>
        /// Called with the id of the ship the merge makes.
        /// </summary>
        public Action<int> m_OnMerged;

        /// <summary>
        /// shipId is the id of the two ships merged; a first merge of a new ship plays longer,
        /// with the unlock sound.
        /// </summary>
        public void SetShipMerge(int shipId, Vector3 position, ShipMergeType type)
        {
            transform.position = position;
            GetComponent<ParticleSystem>().Play();
            bool isFirst = type == ShipMergeType.FirstMergeNewShip;
            if (isFirst)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_UNLOCKNSHIP));
            }
            this.CallWithDelay(() =>
            {
                GetComponent<ParticleSystem>().Stop();
                if (m_OnMerged != null)
                {
                    m_OnMerged(shipId + 1);
                }
                TSingleton<UILoader>.S.RecycleObj(gameObject);
            }, isFirst ? FIRST_MERGE_TIME : MERGE_TIME);
        }
    }
}
