// Stand-in for UnityEngine.SceneManagement: the game imports the namespace (UnlockIslandTipPanel)
// and calls nothing of it; scenes are not written, so it holds only this empty type.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
