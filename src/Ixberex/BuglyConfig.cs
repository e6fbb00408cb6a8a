/*
 * Holds serializable Bugly adapter settings, with one app ID per mobile platform.
 */
using System;

namespace Ixberex
{
    [Serializable]
    public class BuglyConfig : SDKAdapterConfig
    {
        public string buglyID_Android;
        public string buglyID_iOS;
    }
}
