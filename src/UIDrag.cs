/*
 * Turns horizontal pointer drags on a UI rect into rotation amounts and sends them to
 * CharacterShowManager's character and/or plane rotate actions. Dragging across the full rect
 * width corresponds to 360 degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDrag : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool isRole = true;
    public bool isPlane = false;
    private bool isDrag;


    private Vector2 startPoint;

    private Vector2 endPoint;
    private float width;
    // Use this for initialization
    void Start()
    {
        this.isDrag = false;

        // The width is read once, so later resizes of the rect are not reflected.
        this.width = this.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void OnDrag(PointerEventData eventData)
    {
        this.endPoint = eventData.position;
        // The amount is per event, because startPoint advances each time. For example, on a
        // 720-wide rect, a move of 180 px to the left gives 180/720*360 = 90. Moving right gives
        // negative values.
        float propotion = (this.startPoint.x - this.endPoint.x) / this.width * 360;
        this.startPoint = this.endPoint;
        if (isRole)
        {
            if (CharacterShowManager.Instance.rotateCharacterAction != null)
            {
                CharacterShowManager.Instance.rotateCharacterAction(propotion);
            }
        }

        if (isPlane)
        {
            if (CharacterShowManager.Instance.rotatePlaneAction != null)
            {
                CharacterShowManager.Instance.rotatePlaneAction(propotion);
            }
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // This ignores a second pointer-down until pointer-up, so it cannot reset startPoint
        // mid-drag.
        if (this.isDrag)
        {
            return;
        }
        this.isDrag = true;
        this.startPoint = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.isDrag = false;
    }
}
