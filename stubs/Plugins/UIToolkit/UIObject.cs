// Stand-in for prime31 UIToolkit (outside code no registry serves): keeps the UI's state, draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every UI element. Positions are screen pixels as the toolkit keeps them: x to the right,
/// y upwards from the top-left corner, so a point 100 px below the top has y = -100. An element's
/// position is its top-left corner, or its centre after <see cref="UISprite.centerize"/>.
/// </summary>
public class UIObject
{
    Vector3 _localPosition;
    Vector3 _localScale = Vector3.one;
    Color _color = Color.white;
    bool _hidden;
    UIObject _parent;
    internal readonly List<UIObject> childObjects = new List<UIObject>();
    readonly Dictionary<string, UIAnimation> runningAnimations = new Dictionary<string, UIAnimation>();
    int updateDepth;

    /// <summary>Unscaled size in pixels.</summary>
    protected float baseWidth, baseHeight;
    /// <summary>True when position is the element's centre rather than its top-left corner.</summary>
    protected bool originInCenter;

    public UIToolkit manager { get; internal set; }
    public bool destroyed { get; private set; }

    public float zIndex { get; set; }
    public bool autoRefreshPositionOnScaling { get; set; }

    public Vector3 localPosition
    {
        get { return _localPosition; }
        set { _localPosition = value; transformChanged(); }
    }

    /// <summary>Screen position: the parent's position plus the local one.</summary>
    public Vector3 position
    {
        get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
        set { localPosition = _parent == null ? value : value - _parent.position; }
    }

    public Vector3 localScale
    {
        get { return _localScale; }
        set { _localScale = value; transformChanged(); }
    }

    /// <summary>Scale including the parents' scale.</summary>
    public Vector3 scale
    {
        get { return _parent == null ? _localScale : Vector3.Scale(_parent.scale, _localScale); }
        set
        {
            Vector3 p = _parent == null ? Vector3.one : _parent.scale;
            localScale = new Vector3(Div(value.x, p.x), Div(value.y, p.y), Div(value.z, p.z));
        }
    }

    static float Div(float a, float b) { return b == 0f ? a : a / b; }

    /// <summary>The element it hangs from; setting it keeps the current screen position.</summary>
    public UIObject parentUIObject
    {
        get { return _parent; }
        set
        {
            if (value == _parent) return;
            Vector3 world = position;
            if (_parent != null) _parent.childObjects.Remove(this);
            _parent = value;
            if (_parent != null) _parent.childObjects.Add(this);
            position = world;
        }
    }

    public virtual bool hidden
    {
        get { return _hidden; }
        set { _hidden = value; }
    }

    public virtual Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public virtual float alpha
    {
        get { return color.a; }
        set { Color c = color; color = new Color(c.r, c.g, c.b, value); }
    }

    /// <summary>Width in pixels with the scale applied.</summary>
    public virtual float width { get { return baseWidth * Mathf.Abs(scale.x); } }
    /// <summary>Height in pixels with the scale applied.</summary>
    public virtual float height { get { return baseHeight * Mathf.Abs(scale.y); } }

    /// <summary>Screen rect of the element, top-left based with y growing downwards (like Rect in GUI space).</summary>
    public Rect frame
    {
        get
        {
            Vector3 p = position;
            float left = originInCenter ? p.x - width * 0.5f : p.x;
            float top = originInCenter ? -p.y - height * 0.5f : -p.y;
            return new Rect(left, top, width, height);
        }
    }

    public virtual void setSize(float width, float height)
    {
        baseWidth = width;
        baseHeight = height;
        transformChanged();
    }

    // ---- batching of changes (layouts relayout at the last endUpdates) ----

    public void beginUpdates() { updateDepth++; }

    public void endUpdates()
    {
        if (updateDepth > 0) updateDepth--;
        if (updateDepth == 0) transformChanged();
    }

    protected bool updatesSuspended { get { return updateDepth > 0; } }

    /// <summary>Tells the element (and the layout holding it) that its position, size or scale changed.</summary>
    public virtual void transformChanged()
    {
        if (updateDepth > 0) return;
        var container = _parent as UIAbstractContainer;
        if (container != null && container.children.Contains(this)) container.childTransformChanged();
    }

    // ---- placement relative to the parent (or the screen) ----

    /// <summary>The parent's frame, or the whole screen.</summary>
    protected Rect parentFrame
    {
        get { return _parent == null ? new Rect(0f, 0f, Screen.width, Screen.height) : _parent.frame; }
    }

    /// <summary>Moves the element so its top-left corner is at (left, top), in screen pixels with y downwards.</summary>
    public void setFrameTopLeft(float left, float top)
    {
        float x = originInCenter ? left + width * 0.5f : left;
        float y = originInCenter ? top + height * 0.5f : top;
        position = new Vector3(x, -y, position.z);
    }

    public void positionFromTop(float percentFromTop)
    {
        Rect p = parentFrame;
        setFrameTopLeft(p.x + (p.width - width) * 0.5f, p.y + percentFromTop * p.height);
    }

    public void positionFromTop(float percentFromTop, float percentFromLeft)
    {
        Rect p = parentFrame;
        setFrameTopLeft(p.x + percentFromLeft * p.width, p.y + percentFromTop * p.height);
    }

    public void positionFromBottom(float percentFromBottom)
    {
        Rect p = parentFrame;
        setFrameTopLeft(p.x + (p.width - width) * 0.5f, p.yMax - percentFromBottom * p.height - height);
    }

    public void positionFromBottomRight(float percentFromBottom, float percentFromRight)
    {
        Rect p = parentFrame;
        setFrameTopLeft(p.xMax - percentFromRight * p.width - width, p.yMax - percentFromBottom * p.height - height);
    }

    /// <summary>Centres the element in its parent, then offsets it by fractions of the parent's height and width.</summary>
    public void positionFromCenter(float percentFromTop, float percentFromLeft)
    {
        Rect p = parentFrame;
        setFrameTopLeft(p.center.x + percentFromLeft * p.width - width * 0.5f, p.center.y + percentFromTop * p.height - height * 0.5f);
    }

    public void positionCenter() { positionFromCenter(0f, 0f); }

    public void pixelsFromBottomLeft(int pixelsFromBottom, int pixelsFromLeft)
    {
        Rect p = parentFrame;
        setFrameTopLeft(p.x + pixelsFromLeft, p.yMax - pixelsFromBottom - height);
    }

    // ---- animations (run over unscaled game time by the toolkit; see UIAnimation) ----

    public UIAnimation alphaFromTo(float duration, float fromAlpha, float toAlpha, Func<float, float> ease)
    {
        return animate("alpha", duration, ease, t => alpha = Mathf.LerpUnclamped(fromAlpha, toAlpha, t));
    }

    public UIAnimation positionFromTo(float duration, Vector3 start, Vector3 target, Func<float, float> ease)
    {
        return animate("position", duration, ease, t => localPosition = Vector3.LerpUnclamped(start, target, t));
    }

    public UIAnimation scaleTo(float duration, Vector3 target, Func<float, float> ease)
    {
        return scaleFromTo(duration, localScale, target, ease);
    }

    public UIAnimation scaleFromTo(float duration, Vector3 start, Vector3 target, Func<float, float> ease)
    {
        return animate("scale", duration, ease, t => localScale = Vector3.LerpUnclamped(start, target, t));
    }

    /// <summary>Starts an animation of one property, replacing a running one of the same property.</summary>
    protected UIAnimation animate(string property, float duration, Func<float, float> ease, Action<float> apply)
    {
        UIAnimation previous;
        if (runningAnimations.TryGetValue(property, out previous)) previous.stop();
        var anim = new UIAnimation(this, duration, ease, apply);
        runningAnimations[property] = anim;
        anim.start();
        return anim;
    }

    // ---- removal ----

    /// <summary>Removes the element from its toolkit and its parent.</summary>
    public virtual void destroy()
    {
        if (destroyed) return;
        destroyed = true;
        foreach (UIAnimation a in runningAnimations.Values) a.stop();
        runningAnimations.Clear();
        var container = _parent as UIAbstractContainer;
        if (container != null) container.children.Remove(this);
        if (_parent != null) _parent.childObjects.Remove(this);
        _parent = null;
        if (manager != null) manager.removeElement(this);
    }
}

/// <summary>An image from a toolkit's atlas. There is no atlas here: a sprite is 64x64 px until setSize.</summary>
public class UISprite : UIObject
{
    public const float DefaultSize = 64f;

    public string textureName { get; protected set; }

    public UISprite(UIToolkit manager, string textureName, int xPos, int yPos, int depth)
    {
        this.textureName = textureName;
        baseWidth = DefaultSize;
        baseHeight = DefaultSize;
        zIndex = depth;
        localPosition = new Vector3(xPos, -yPos, depth);
        if (manager != null) manager.addElement(this);
    }

    /// <summary>From now on position is the sprite's centre (the top-left corner stays where it is).</summary>
    public void centerize()
    {
        if (originInCenter) return;
        Rect f = frame;
        originInCenter = true;
        setFrameTopLeft(f.x, f.y);
    }
}

/// <summary>Empty room in a layout.</summary>
public class UISpacer : UIObject
{
    public UISpacer(int width, int height)
    {
        baseWidth = width;
        baseHeight = height;
    }
}

/// <summary>
/// A sprite that takes touches. The host touches it with <see cref="Touch"/>; live buttons are listed
/// by <see cref="UIToolkit.AllButtons"/>.
/// </summary>
public class UIButton : UISprite
{
    public event Action<UIButton> onTouchDown;
    public event Action<UIButton> onTouchUpInside;
    public event Action<UIButton> onTouchUp;

    public object userData;
    public AudioClip touchDownSound;
    public bool disabled;

    public UIButton(UIToolkit manager, string textureName, string highlightedTextureName, int xPos, int yPos, int depth)
        : base(manager, textureName, xPos, yPos, depth)
    {
    }

    public static UIButton create(UIToolkit manager, string filename, string highlightedFilename)
    {
        return create(manager, filename, highlightedFilename, 0, 0);
    }

    public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos)
    {
        return create(manager, filename, highlightedFilename, xPos, yPos, 1);
    }

    public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth)
    {
        return new UIButton(manager, filename, highlightedFilename, xPos, yPos, depth);
    }

    /// <summary>Whether a touch would reach it now: alive, in a live enabled toolkit, not hidden, not disabled.</summary>
    public bool touchable
    {
        get { return !destroyed && !hidden && !disabled && manager != null && manager.isActiveAndEnabled; }
    }

    /// <summary>
    /// Touches the button as a finger would: onTouchDown, onTouchUpInside, onTouchUp, in that order.
    /// Returns false (and raises nothing) when it is not <see cref="touchable"/>.
    /// </summary>
    public bool Touch()
    {
        if (!touchable) return false;
        onTouchDown?.Invoke(this);
        onTouchUpInside?.Invoke(this);
        onTouchUp?.Invoke(this);
        return true;
    }

    public override void destroy()
    {
        base.destroy();
        UIToolkit.unregisterButton(this);
    }
}

/// <summary>A bar sprite with a value (0..1); nothing is drawn.</summary>
public class UIProgressBar : UISprite
{
    float _value = 1f;

    public UIProgressBar(UIToolkit manager, string textureName, int xPos, int yPos, bool rightToLeft, int depth)
        : base(manager, textureName, xPos, yPos, depth)
    {
    }

    public static UIProgressBar create(UIToolkit manager, string textureName, int xPos, int yPos, bool rightToLeft, int depth)
    {
        return new UIProgressBar(manager, textureName, xPos, yPos, rightToLeft, depth);
    }

    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }

    /// <summary>Nothing is drawn, so there is no bar width to recompute.</summary>
    public void UpdateWidth() { }
}
