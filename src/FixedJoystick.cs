using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick centred on its position. inputVector is the drag from the centre, scaled so
/// the rim (radius) is 1 and clamped there, kept to the axes of joystickMode; zero on release.
/// </summary>
public class FixedJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public JoystickMode joystickMode = JoystickMode.AllAxis;
    public float radius = 50f;
    public Vector2 inputVector;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = (eventData.position - transform.position) / radius;
        if (joystickMode == JoystickMode.Horizontal) direction.y = 0;
        if (joystickMode == JoystickMode.Vertical) direction.x = 0;
        inputVector = Vector2.ClampMagnitude(direction, 1f);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        inputVector = Vector2.zero;
    }
}
