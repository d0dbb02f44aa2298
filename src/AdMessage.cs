using System;

/// <summary>
/// The game's own ad window (GameController instantiates it from spcmWindPref): a message window
/// with a title and a close button; closing hides it and runs the caller's callback. The newest one
/// is Instance.
/// </summary>
public class AdMessage : WindowMessage
{
    private static AdMessage instance;

    public static new AdMessage Instance { get { return instance; } }

    protected override void Awake()
    {
        instance = this;
        HookButton();
    }

    public void Show(Action onClose, string title)
    {
        Show(title, null, onClose);
    }
}
