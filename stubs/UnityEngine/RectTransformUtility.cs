// Stand-in for UnityEngine.RectTransformUtility. UI canvases lie in screen space, one unit a
// pixel, so a screen point is a world point of the UI.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
