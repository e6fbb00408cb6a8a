// Stand-in for WeSdk's reward item interface (WeSdk.Common): the reward that a rewarded ad gives.
namespace WeSdk.Common
{
    public interface IRewardItemClient
    {
        string GetRewardType();

        int GetAmount();
    }
}
