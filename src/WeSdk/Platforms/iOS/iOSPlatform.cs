/*
 * Implements the iOS WeSdk client interfaces. Reward items hold a type and an amount that are
 * fixed at construction. The client is one shared instance whose methods pass each call unchanged
 * to native Externs functions.
 */
using WeSdk.Common;
namespace WeSdk.Platforms.iOS
{
    public class RewardItemClient : IRewardItemClient
    {
        private readonly string mRewardType;
        private readonly int mAdmount;

        public RewardItemClient(string rewardType, int adMount)
        {
            mRewardType = rewardType;
            mAdmount = adMount;
        }

        public string GetRewardType()
        {
            return mRewardType;
        }

        public int GetAmount()
        {
            return mAdmount;
        }
    }

    public class WeSdkClient : IWeSdkClient
    {
        /// <summary>
        /// Built during static initialization, and the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static WeSdkClient sInstance = new WeSdkClient();

        private WeSdkClient()
        {
        }

        public static WeSdkClient Instance
        {
            get
            {
                return sInstance;
            }
        }

        public void Init(string appId)
        {
            // The app ID is passed on without any checking here.
            Externs.WeMobInit(appId);
        }

        public void SetGdprConsent(bool consent)
        {
            Externs.WeMobSetGdprConsent(consent);
        }

        public void SetiOSAppPauseOnBackground(bool pause)
        {
            Externs.WeMobSetiOSAppPauseOnBackground(pause);
        }
    }
}
