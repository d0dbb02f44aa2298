// Stand-in for prime31 UIToolkit (outside code no registry serves): keeps the UI's state, draws nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Margins inside a container, in pixels.</summary>
public struct UIEdgeInsets
{
    public int top, left, bottom, right;

    public UIEdgeInsets(int all) : this(all, all, all, all) { }

    public UIEdgeInsets(int top, int left, int bottom, int right)
    {
        this.top = top;
        this.left = left;
        this.bottom = bottom;
        this.right = right;
    }
}

/// <summary>
/// An element that holds others and places them. Hiding it hides its children; its alpha is theirs too.
/// </summary>
public abstract class UIAbstractContainer : UIObject
{
    public enum UIContainerAlignMode { LEFT, CENTER, RIGHT }
    public enum UIContainerVerticalAlignMode { TOP, CENTER, BOTTOM }

    public readonly List<UIObject> children = new List<UIObject>();
    public int spacing;
    public UIEdgeInsets edgeInsets;
    public UIContainerAlignMode alignMode = UIContainerAlignMode.LEFT;
    public UIContainerVerticalAlignMode verticalAlignMode = UIContainerVerticalAlignMode.TOP;
    bool layingOut;

    protected UIAbstractContainer(int spacing)
    {
        this.spacing = spacing;
    }

    public void addChild(params UIObject[] newChildren)
    {
        foreach (UIObject child in newChildren)
        {
            if (child == null || children.Contains(child)) continue;
            child.parentUIObject = this;
            children.Add(child);
            if (hidden) child.hidden = true;
        }
        transformChanged();
    }

    /// <summary>Removes and destroys every child (buttons among them stop being touchable).</summary>
    public void Clear()
    {
        foreach (UIObject child in children.ToArray()) child.destroy();
        children.Clear();
        transformChanged();
    }

    public override bool hidden
    {
        get { return base.hidden; }
        set
        {
            base.hidden = value;
            foreach (UIObject child in children) child.hidden = value;
        }
    }

    public override float alpha
    {
        get { return base.alpha; }
        set
        {
            base.alpha = value;
            foreach (UIObject child in children) child.alpha = value;
        }
    }

    public override void transformChanged()
    {
        if (layingOut || updatesSuspended) return;
        layingOut = true;
        try { layoutChildren(); }
        finally { layingOut = false; }
        base.transformChanged();
    }

    internal void childTransformChanged()
    {
        if (!layingOut) transformChanged();
    }

    /// <summary>Places the children; called after each change unless between beginUpdates and endUpdates.</summary>
    protected abstract void layoutChildren();

    /// <summary>Top of a child of the given height inside the frame, by verticalAlignMode.</summary>
    protected float childTop(Rect f, float childHeight)
    {
        switch (verticalAlignMode)
        {
            case UIContainerVerticalAlignMode.CENTER: return f.y + (f.height - childHeight) * 0.5f;
            case UIContainerVerticalAlignMode.BOTTOM: return f.yMax - edgeInsets.bottom - childHeight;
            default: return f.y + edgeInsets.top;
        }
    }
}

/// <summary>A row of children left to right, spacing apart, that can scroll sideways.</summary>
public class UIScrollableHorizontalLayout : UIAbstractContainer
{
    public bool allowTouchBeganWhenMovedOver;
    /// <summary>Horizontal scroll offset in pixels (0 or negative to show later children).</summary>
    public float scrollPosition { get; private set; }

    public UIScrollableHorizontalLayout(int spacing) : base(spacing) { }

    /// <summary>Scrolls so the row starts at the given offset (the stand-in jumps, animated or not).</summary>
    public void scrollTo(int newOffset, bool animated)
    {
        scrollPosition = newOffset;
        transformChanged();
    }

    protected override void layoutChildren()
    {
        Rect f = frame;
        float x = f.x + edgeInsets.left + scrollPosition;
        for (int i = 0; i < children.Count; i++)
        {
            UIObject child = children[i];
            child.setFrameTopLeft(x, childTop(f, child.height));
            x += child.width + spacing;
        }
    }
}

/// <summary>A container that leaves its children where they are put.</summary>
public class UIAbsoluteLayout : UIAbstractContainer
{
    public UIAbsoluteLayout() : base(0) { }

    protected override void layoutChildren() { }
}

/// <summary>Two elements kept together.</summary>
public class UIPair
{
    public UIObject first;
    public UIObject second;
}
