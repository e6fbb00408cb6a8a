// Stand-in for UnityEngine.AndroidJavaObject: a native Android object. The game only names the
// type (GetSocialSdk's conversion interfaces), so it holds nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
    }
}
