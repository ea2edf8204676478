using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Look area. TouchDist is how far the finger moved since the last frame while pressed, zero
/// otherwise.
/// </summary>
public class FixedTouchField : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Vector2 TouchDist;
    Vector2 PointerOld;
    Vector2 PointerNow;
    bool Pressed;

    void Update()
    {
        TouchDist = Pressed ? PointerNow - PointerOld : Vector2.zero;
        PointerOld = PointerNow;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        Pressed = true;
        PointerOld = PointerNow = eventData.position;
    }
    public void OnDrag(PointerEventData eventData)
    {
        PointerNow = eventData.position;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;
    }
}
