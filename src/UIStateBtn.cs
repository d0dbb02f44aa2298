/*
 * Swaps an Image to a pressed sprite while a pointer is held on this object and back on release,
 * invoking onDown or onUp first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIStateBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image targetImage;
    public Sprite normal;
    public Sprite pressed;

    public UnityEvent onDown;
    public UnityEvent onUp;

    private void Start()
    {
        // Starts unpressed, whatever sprite the Image was given.
        targetImage.sprite = normal;
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        onDown.Invoke();

        targetImage.sprite = pressed;
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {
        onUp.Invoke();

        targetImage.sprite = normal;
    }
}
