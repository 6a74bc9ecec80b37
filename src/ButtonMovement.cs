/*
 * Shifts a UI element by pressedOffset while the pointer is down and back on release, so each down
 * must pair with one up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonMovement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Vector3 pressedOffset;

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localPosition += pressedOffset;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localPosition -= pressedOffset;
    }
}
