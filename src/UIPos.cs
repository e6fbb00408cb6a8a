/*
 * Each frame, pins an image over a world-space target by converting its position to canvas-local
 * coordinates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPos : MonoBehaviour {

    public GameObject m_TargetObj;
    public Image m_Image;
    public Canvas m_Canvas;


    // Update is called once per frame
    void Update () {
        Vector2 localPos;
        // Projects through Camera.main to screen space, then into the canvas rectangle using the
        // canvas's worldCamera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle (m_Canvas.transform as RectTransform, Camera.main.WorldToScreenPoint (m_TargetObj.transform.position), m_Canvas.worldCamera, out localPos);

        m_Image.GetComponent<RectTransform> ().anchoredPosition = localPos;
    }
}
