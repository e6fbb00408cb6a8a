// Stand-in for WeSdk's client interface (WeSdk.Common) that each platform's client implements.
namespace WeSdk.Common
{
    public interface IWeSdkClient
    {
        void Init(string appId);

        void SetGdprConsent(bool consent);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
