using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导管理：记录哪些引导已经完成
    /// </summary>
    public class GuideMgr : TMonoSingleton<GuideMgr>
    {
        private const string KEY_GUIDE_FINISH = "GuideFinish_";

        /// <summary>
        /// Sent with the guide's id when a guide is finished.
        /// </summary>
        public event Action<int> OnGuideStepFinished;

        public bool IsGuideFinish(int guideId)
        {
            return PlayerPrefs.GetInt(KEY_GUIDE_FINISH + guideId, 0) == 1;
        }

        /// <summary>
        /// Records the guide as finished for good.
        /// </summary>
        public void FinishGuide(int guideId)
        {
            PlayerPrefs.SetInt(KEY_GUIDE_FINISH + guideId, 1);
            if (OnGuideStepFinished != null)
            {
                OnGuideStepFinished(guideId);
            }
        }
    }
}
