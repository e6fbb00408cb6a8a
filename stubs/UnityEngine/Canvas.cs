// Stand-in for UnityEngine.Canvas: the root of a UI tree, with its sorting order and render mode.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
        public RenderMode renderMode = RenderMode.ScreenSpaceCamera;
        public Camera worldCamera;
    }
}
