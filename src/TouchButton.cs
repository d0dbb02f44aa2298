using UnityEngine;

/// <summary>
/// A button drawn in OnGUI: it draws its normal texture, or the pressed one while a touch (or the
/// mouse) is held on it, and calls onExit when the touch is released over it.
/// </summary>
[System.Serializable]
public class TouchButton
{
    /// <summary>Where it is drawn, in GUI pixels (origin top-left).</summary>
    public Rect rect;
    /// <summary>The texture drawn now.</summary>
    public Texture texture;
    public Texture onNormal;
    public Texture onPressed;

    /// <summary>Called when a touch is released over the button.</summary>
    public System.Action onExit;

    private Rect area;
    private bool pressed;
    private int lastReleaseFrame = -1;

    public TouchButton()
    {
    }

    public TouchButton(Rect rect, Texture normal, Texture pressedTex)
    {
        SetRectAndArea(rect);
        onNormal = normal;
        onPressed = pressedTex;
        texture = normal;
    }

    /// <summary>
    /// Sets both the drawn rect and the touch area.
    /// </summary>
    public void SetRectAndArea(Rect r)
    {
        rect = r;
        area = r;
    }

    /// <summary>
    /// Call from OnGUI: reads the touches, fires onExit on a release inside, and draws.
    /// </summary>
    public void CheckAndDrawOnGUI()
    {
        bool held = false;
        bool released = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (!Inside(t.position))
            {
                continue;
            }
            if (t.phase == TouchPhase.Ended)
            {
                released = true;
            }
            else if (t.phase != TouchPhase.Canceled)
            {
                held = true;
            }
        }
        if (Input.touchCount == 0 && Inside(Input.mousePosition))
        {
            held = held || Input.GetMouseButton(0);
            released = released || Input.GetMouseButtonUp(0);
        }

        pressed = held;
        if (released && lastReleaseFrame != Time.frameCount)
        {
            // One release per frame, however many OnGUI events the frame has.
            lastReleaseFrame = Time.frameCount;
            pressed = false;
            if (onExit != null)
            {
                onExit();
            }
        }

        texture = pressed && onPressed != null ? onPressed : (onNormal != null ? onNormal : texture);
        if (texture != null)
        {
            GUI.DrawTexture(rect, texture);
        }
    }

    private bool Inside(Vector2 screenPos)
    {
        // Screen y grows upward, GUI y downward.
        return area.Contains(new Vector2(screenPos.x, Screen.height - screenPos.y));
    }
}
