// Stand-in for prime31 UIToolkit (outside code no registry serves): keeps the UI's state, draws nothing.
using UnityEngine;

/// <summary>Horizontal text alignment; both spellings the game's files use.</summary>
public enum UITextAlignMode
{
    Left,
    Center,
    Right,
    LEFT = Left,
    CENTER = Center,
    RIGHT = Right
}

/// <summary>Line wrapping of a text.</summary>
public enum UITextLineWrapMode
{
    None,
    WRAP
}

/// <summary>A bitmap font on a toolkit; it makes the text instances. Settings are copied into each new instance.</summary>
public class UIText
{
    /// <summary>Line height in pixels at textScale 1 (there is no font file here).</summary>
    public const float LineHeight = 32f;

    public UIToolkit manager { get; private set; }
    public string textureName { get; private set; }

    public UITextAlignMode alignMode = UITextAlignMode.Left;
    public UITextLineWrapMode wrapMode = UITextLineWrapMode.None;
    public float lineWrapWidth;

    public UIText(UIToolkit manager, string fontFilename, string textureFilename)
    {
        this.manager = manager;
        textureName = textureFilename;
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos)
    {
        return addTextInstance(text, xPos, yPos, 1f, 1);
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale)
    {
        return addTextInstance(text, xPos, yPos, scale, 1);
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth)
    {
        var instance = new UITextInstance(this, text, xPos, yPos, scale, depth);
        if (manager != null) manager.addElement(instance);
        return instance;
    }
}

/// <summary>One piece of text on screen. Its size is estimated from the characters (half a line height wide each).</summary>
public class UITextInstance : UIObject
{
    string _text;
    float _textScale;

    public UITextAlignMode alignMode;
    public UITextLineWrapMode wrapMode;
    public float lineWrapWidth;

    public UITextInstance(UIText parentText, string text, float xPos, float yPos, float textScale, int depth)
    {
        alignMode = parentText.alignMode;
        wrapMode = parentText.wrapMode;
        lineWrapWidth = parentText.lineWrapWidth;
        _text = text ?? string.Empty;
        _textScale = textScale;
        zIndex = depth;
        Resize();
        localPosition = new Vector3(xPos, -yPos, depth);
    }

    public string text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; Resize(); }
    }

    public float textScale
    {
        get { return _textScale; }
        set { _textScale = value; Resize(); }
    }

    void Resize()
    {
        float line = UIText.LineHeight * _textScale;
        float w = _text.Length * line * 0.5f;
        int lines = 1;
        if (wrapMode == UITextLineWrapMode.WRAP && lineWrapWidth > 0f && w > lineWrapWidth)
        {
            lines = Mathf.CeilToInt(w / lineWrapWidth);
            w = lineWrapWidth;
        }
        baseWidth = w;
        baseHeight = line * lines;
    }
}
