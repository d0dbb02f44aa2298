using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a result (a title and one labelled value, e.g. the landing bonus) until the player closes
/// it; closing runs the caller's callback.
/// </summary>
public class ScoreWindow : MonoBehaviour
{
    public Text titleTxt;
    public Text labelTxt;
    public Text valueTxt;
    public Button closeBtn;

    Action onClose;

    void Awake()
    {
        closeBtn.onClick.AddListener(Close);
    }

    public void Show(string title, string label, string value, Action onClose)
    {
        this.onClose = onClose;
        gameObject.SetActive(true);
        titleTxt.text = title;
        labelTxt.text = label;
        valueTxt.text = value;
    }

    void Close()
    {
        gameObject.SetActive(false);
        Action call = onClose;
        onClose = null;
        if (call != null)
        {
            call();
        }
    }
}
