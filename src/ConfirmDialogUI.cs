using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no dialog with a title and a text (the store's pack confirmation). Keep this component on
/// an active object; the window it shows and hides may start hidden. Either button hides it, then
/// runs its callback.
/// </summary>
public class ConfirmDialogUI : MonoBehaviour
{
    /// <summary>The panel shown and hidden; this object when left empty.</summary>
    public GameObject window;
    public Text titleTxt;
    public Text messageTxt;
    public Button yesButton;
    public Button noButton;

    private Action onYes;
    private Action onNo;

    void Awake()
    {
        if (yesButton != null)
        {
            yesButton.onClick.AddListener(Yes);
        }

        if (noButton != null)
        {
            noButton.onClick.AddListener(No);
        }
    }

    public void Show(string title, string message, Action onYes, Action onNo)
    {
        this.onYes = onYes;
        this.onNo = onNo;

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

    private void Yes()
    {
        Close(onYes);
    }

    private void No()
    {
        Close(onNo);
    }

    /// <summary>
    /// Both callbacks are cleared before the chosen one runs, so one answer is given per Show.
    /// </summary>
    private void Close(Action callback)
    {
        Window.SetActive(false);
        onYes = onNo = null;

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
