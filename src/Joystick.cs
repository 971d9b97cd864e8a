using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 摇杆: the input is the pointer's offset from the background's centre in radii, inside the unit
/// circle and limited by axisOptions.
/// </summary>
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    public AxisOptions axisOptions = AxisOptions.Both;
    public float deadZone = 0;
    public RectTransform background;
    public RectTransform handle;

    private Vector2 input = Vector2.zero;

    protected virtual void Start()
    {
        handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        input = (eventData.position - (Vector2)background.position) / radius;
        if (axisOptions == AxisOptions.Horizontal)
        {
            input.y = 0;
        }
        if (axisOptions == AxisOptions.Vertical)
        {
            input.x = 0;
        }
        HandleInput(input.magnitude, input.normalized, radius, null);
        handle.anchoredPosition = input * radius;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        // Zero inside the dead zone; past the rim the input is clipped to the circle.
        if (magnitude <= deadZone)
        {
            input = Vector2.zero;
        }
        else if (magnitude > 1)
        {
            input = normalised;
        }
    }

    /// <summary>
    /// Screen points are canvas units; anchored positions are relative to the joystick.
    /// </summary>
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        return screenPosition - (Vector2)transform.position;
    }
}
