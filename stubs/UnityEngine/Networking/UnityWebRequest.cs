// Stand-in for UnityEngine.Networking: the game imports the namespace (Test.cs, DownloadMgr.cs)
// and calls nothing of it, so it holds only this empty type.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
