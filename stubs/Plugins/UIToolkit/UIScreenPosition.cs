// Stand-in for prime31 UIToolkit (outside code no registry serves): keeps the UI's state, draws nothing.
using System;
using UnityEngine;

/// <summary>
/// An inspector value placing a sprite by screen percentages (0-100): x and width of the screen width,
/// y (from the top) and height of the screen height.
/// </summary>
[Serializable]
public class UIScreenPosition
{
    public Rect percentRect = new Rect(0f, 0f, 100f, 100f);

    public Rect ToPixels()
    {
        return new Rect(percentRect.x * 0.01f * Screen.width, percentRect.y * 0.01f * Screen.height,
            percentRect.width * 0.01f * Screen.width, percentRect.height * 0.01f * Screen.height);
    }

    public void SetSizeAndPosition(UISprite sprite)
    {
        if (sprite == null) return;
        Rect px = ToPixels();
        sprite.setSize(px.width, px.height);
        sprite.setFrameTopLeft(px.x, px.y);
    }
}
