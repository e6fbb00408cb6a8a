// Stand-in for UnityEngine.EventSystems: the UI hit test. RaycastAll tests the active UI objects
// under a Canvas (those holding a raycast-target Graphic or a Selectable, and blank placeholders)
// by their world rectangles, a blank one as unit-size at its position; results come topmost first.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        private static EventSystem s_Current;

        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject go in HitTest.UIAt(eventData.position))
            {
                RaycastResult result = new RaycastResult();
                result.gameObject = go;
                raycastResults.Add(result);
            }
        }

        public bool IsPointerOverGameObject()
        {
            return HitTest.UIAt(Input.mousePosition).Count > 0;
        }
    }
}
