// Stand-in only: the hit tests behind EventSystem.RaycastAll and Physics.Raycast, by the objects'
// own positions and sizes.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class HitTest
    {
        /// <summary>The UI objects under a screen point, topmost first.</summary>
        internal static List<GameObject> UIAt(Vector2 point)
        {
            List<KeyValuePair<GameObject, long>> hits = new List<KeyValuePair<GameObject, long>>();
            long order = 0;
            foreach (GameObject root in EngineLoop.Roots)
            {
                CollectUI(root.transform, point, null, ref order, hits);
            }
            hits.Sort((a, b) => b.Value.CompareTo(a.Value));
            return hits.ConvertAll(h => h.Key);
        }

        private static void CollectUI(Transform t, Vector2 point, Canvas canvas, ref long order, List<KeyValuePair<GameObject, long>> hits)
        {
            GameObject go = t.m_GameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            Canvas own = null;
            foreach (Component c in go.m_Components)
            {
                if (c is Canvas)
                {
                    own = (Canvas)c;
                }
            }
            order++;
            if (own != null)
            {
                canvas = own;
            }
            else if (canvas != null && IsTarget(go) && Contains(t, point))
            {
                hits.Add(new KeyValuePair<GameObject, long>(go, canvas.sortingOrder * 1000000L + order));
            }
            foreach (Transform child in t.m_Children.ToArray())
            {
                CollectUI(child, point, canvas, ref order, hits);
            }
        }

        private static bool IsTarget(GameObject go)
        {
            if (go.m_IsBlank)
            {
                return true;
            }
            foreach (Component c in go.m_Components)
            {
                if ((c is Graphic && ((Graphic)c).raycastTarget && ((Graphic)c).enabled) || c is Selectable)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Contains(Transform t, Vector2 point)
        {
            RectTransform rect = t as RectTransform;
            if (rect == null || t.m_GameObject.m_IsBlank)
            {
                return Vector2.Distance(point, t.position) <= 0.5f;
            }
            return rect.WorldRect.Contains(point);
        }
    }
}
