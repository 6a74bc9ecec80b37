/*
 * Turns a UI Scrollbar into a spring-back control centred on 0.5. While the pointer is held, value
 * follows the scrollbar every frame, and on release the scrollbar snaps back to 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ManipulatorScrollbar : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool pressed;
    public float value = 0.5f;
    void Awake()
    {
        GetComponent<Scrollbar>().value = 0.5f;
        value = 0.5f;
        pressed = false;
    }

    void Update()
    {
        if (pressed)
        {
            value = GetComponent<Scrollbar>().value;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Only the Scrollbar itself is reset here; value keeps its last reading until a new press
        // starts tracking again.
        pressed = false;
        GetComponent<Scrollbar>().value = 0.5f;
    }

    void OnEnable()
    {
        GetComponent<Scrollbar>().value = 0.5f;
        value = 0.5f;
        pressed = false;
    }
    void OnDisable()
    {
        GetComponent<Scrollbar>().value = 0.5f;
        value = 0.5f;
        pressed = false;
    }
}
