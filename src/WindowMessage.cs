using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene message box with a title, a text and one OK button. Keep this component on an active
/// object; the window it shows and hides may start hidden. OK hides it, then runs the callback.
/// </summary>
public class WindowMessage : MonoBehaviour
{
    private static WindowMessage instance;

    public static WindowMessage Instance { get { return instance; } }

    /// <summary>The panel shown and hidden; this object when left empty.</summary>
    public GameObject window;
    public Text titleTxt;
    public Text messageTxt;
    public Button okButton;

    private Action onClose;

    protected virtual void Awake()
    {
        instance = this;
        HookButton();
    }

    protected void HookButton()
    {
        if (okButton != null)
        {
            okButton.onClick.AddListener(Close);
        }
    }

    public void Show(string title, string message)
    {
        Show(title, message, null);
    }

    /// <summary>
    /// A second Show while the window is up replaces its texts and its callback.
    /// </summary>
    public void Show(string title, string message, Action onClose)
    {
        this.onClose = onClose;

        if (titleTxt != null)
        {
            titleTxt.text = title;
        }

        if (messageTxt != null)
        {
            messageTxt.text = message;
        }

        Window.SetActive(true);
    }

    private void Close()
    {
        Window.SetActive(false);

        // Cleared first, so the callback can open the window again with a new one.
        var callback = onClose;
        onClose = null;

        if (callback != null)
        {
            callback();
        }
    }

    private GameObject Window
    {
        get { return window != null ? window : gameObject; }
    }
}
