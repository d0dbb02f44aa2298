using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's own ad window (GameController instantiates it from spcmWindPref): it shows a title
/// and a close button; closing hides it and runs the caller's callback. The newest one is Instance.
/// </summary>
public class AdMessage : MonoBehaviour
{
    private static AdMessage instance;

    public static AdMessage Instance { get { return instance; } }

    /// <summary>The panel shown and hidden; this object when left empty.</summary>
    public GameObject window;
    public Text titleTxt;
    public Button closeButton;

    private Action onClose;

    void Awake()
    {
        instance = this;

        if (closeButton != null)
        {
            closeButton.onClick.AddListener(Close);
        }
    }

    public void Show(Action onClose, string title)
    {
        this.onClose = onClose;

        if (titleTxt != null)
        {
            titleTxt.text = title;
        }

        Window.SetActive(true);
    }

    private void Close()
    {
        Window.SetActive(false);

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
