/*
 * Turns a vertical swipe on this object into city navigation. Pointer-down records the start, and
 * pointer-up compares heights: moves under 5 pixels are ignored, upward moves go to the previous
 * city and downward moves to the next.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CityDrag : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {
    private bool isDrag;
    private Vector2 startPoint;
    private Vector2 endPoint;

    private void Start() {
        isDrag = false;
    }

    public void OnDrag(PointerEventData eventData) {
    }

    public void OnPointerDown(PointerEventData eventData) {
        // A second pointer-down is ignored until a pointer-up clears the flag.
        if (isDrag)
            return;
        isDrag = true;
        startPoint = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData) {
        isDrag = false;
        endPoint = eventData.position;
        if (Mathf.Abs(endPoint.y - startPoint.y) < 5) {
            return;
        }
        if (endPoint.y - startPoint.y > 0) {
            CityController.Instance.MoveToPre(true);
        } else {
            CityController.Instance.MoveToNext(true);
        }
    }
}
