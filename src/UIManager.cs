using UnityEngine;

/// <summary>
/// The mission scene's UI holder: the UIToolkit layers (gameplay sprites, text, end-of-mission
/// windows), the UI camera, the screen input, and the enemy picture-in-picture frame and name.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    public static UIManager Instance
    {
        get { return instance; }
    }

    public UIToolkit uiGameplay;
    public UIToolkit uiText;
    public UIToolkit uiHangarEnd;
    public Camera uiCamera;
    public ScreenInput screenInput;

    public Color enemyLifeNormColor = Color.green;
    public Color enemyLifeDangerColor = Color.red;

    /// <summary>Sprite of the enemy camera frame, on uiGameplay.</summary>
    public string enemyFrameSprite = "camframe.png";
    /// <summary>Text scale of the enemy name, per pixel of the given height.</summary>
    public float enemyTextScalePerPixel = 0.02f;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A new frame sprite at x, y (pixels from the top-left) of width w and height h.
    /// </summary>
    public UISprite GetEnemyCameraFrame(int x, int y, float w, float h)
    {
        UISprite frame = uiGameplay.addSprite(enemyFrameSprite, x, y);
        frame.setSize(w, h);
        return frame;
    }

    /// <summary>
    /// A new empty text at x, y (pixels from the top-left) that wraps at width w and is scaled to
    /// height h.
    /// </summary>
    public UITextInstance GetEnemyText(int x, int y, float w, float h)
    {
        UIText text = new UIText(uiText, "Arimo", "Arimo_0.png");
        text.wrapMode = UITextLineWrapMode.WRAP;
        text.lineWrapWidth = w;
        return text.addTextInstance(string.Empty, x, y, h * enemyTextScalePerPixel);
    }
}
