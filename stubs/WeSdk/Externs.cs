// Stand-in for WeSdk's native iOS calls (DllImport "__Internal"): they do nothing.
namespace WeSdk.Platforms.iOS
{
    public static class Externs
    {
        public static void WeMobInit(string appId)
        {
        }

        public static void WeMobSetGdprConsent(bool consent)
        {
        }

        public static void WeMobSetiOSAppPauseOnBackground(bool pause)
        {
        }
    }
}
