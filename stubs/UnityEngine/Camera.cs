// Stand-in for UnityEngine.Camera: an orthographic camera looking along its forward. The screen
// (Screen.width x Screen.height pixels) shows orthographicSize * 2 units of height around the
// camera's position; a screen point's ray starts on the camera's plane and runs forward.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 12f;

        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }

        private float UnitsPerPixel
        {
            get { return orthographicSize * 2f / Screen.height; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float k = UnitsPerPixel;
            Vector3 origin = t.position + t.right * ((position.x - Screen.width / 2f) * k) + t.up * ((position.y - Screen.height / 2f) * k);
            return new Ray(origin, t.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float k = UnitsPerPixel;
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, t.right) / k, Screen.height / 2f + Vector3.Dot(d, t.up) / k, Vector3.Dot(d, t.forward));
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 750; }
        }

        public static int height
        {
            get { return 1334; }
        }
    }
}
