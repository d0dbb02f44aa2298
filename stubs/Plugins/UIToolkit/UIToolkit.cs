// Stand-in for prime31 UIToolkit (outside code no registry serves): keeps the UI's state, draws nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A toolkit (one texture atlas in the original) that owns sprites, buttons and texts. Its Update runs
/// the UI animations. Static members let the host find and touch buttons.
/// </summary>
public class UIToolkit : MonoBehaviour
{
    static readonly List<UIToolkit> live = new List<UIToolkit>();
    static readonly List<UIButton> buttons = new List<UIButton>();
    static int lastStepFrame = -1;

    readonly List<UIObject> elements = new List<UIObject>();

    /// <summary>The elements this toolkit owns, in the order they were added.</summary>
    public IList<UIObject> Elements { get { return elements.AsReadOnly(); } }

    void Awake() { if (!live.Contains(this)) live.Add(this); }

    void OnDestroy()
    {
        live.Remove(this);
        foreach (UIObject e in elements.ToArray()) e.destroy();
    }

    void Update()
    {
        if (Time.frameCount == lastStepFrame) return;
        lastStepFrame = Time.frameCount;
        UIAnimation.StepAll(Time.unscaledDeltaTime);
    }

    /// <summary>Whether some toolkit is alive and enabled to run animations.</summary>
    internal static bool anyUpdating
    {
        get { return live.Any(t => t != null && t.isActiveAndEnabled); }
    }

    public UISprite addSprite(string filename)
    {
        return addSprite(filename, 0, 0, 1);
    }

    public UISprite addSprite(string filename, int xPos, int yPos)
    {
        return addSprite(filename, xPos, yPos, 1);
    }

    public UISprite addSprite(string filename, int xPos, int yPos, int depth)
    {
        return new UISprite(this, filename, xPos, yPos, depth);
    }

    internal void addElement(UIObject element)
    {
        if (!live.Contains(this)) live.Add(this);
        element.manager = this;
        elements.Add(element);
        var button = element as UIButton;
        if (button != null) buttons.Add(button);
    }

    internal void removeElement(UIObject element)
    {
        elements.Remove(element);
        var button = element as UIButton;
        if (button != null) buttons.Remove(button);
    }

    internal static void unregisterButton(UIButton button) { buttons.Remove(button); }

    // ---- host side: finding and touching buttons ----

    /// <summary>Every button of a live toolkit, oldest first (hidden ones included; see UIButton.touchable).</summary>
    public static IList<UIButton> AllButtons
    {
        get { return buttons.Where(b => !b.destroyed && b.manager != null).ToList(); }
    }

    /// <summary>The newest live button whose texture name, or userData as text, equals <paramref name="key"/>.</summary>
    public static UIButton FindButton(string key)
    {
        return AllButtons.LastOrDefault(b => b.textureName == key || (b.userData != null && b.userData.ToString() == key));
    }

    /// <summary>
    /// Touches the topmost touchable button under a screen point (pixels, origin bottom-left as Input gives)
    /// and returns it, or null when none is there.
    /// </summary>
    public static UIButton TouchAt(Vector2 screenPoint)
    {
        var guiPoint = new Vector2(screenPoint.x, Screen.height - screenPoint.y);
        UIButton hit = AllButtons.Where(b => b.touchable && b.frame.Contains(guiPoint))
            .OrderBy(b => b.zIndex).FirstOrDefault();
        if (hit != null) hit.Touch();
        return hit;
    }
}
