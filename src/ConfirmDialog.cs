using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no question in a mission (quit, retry): shows the message and runs the answer's callback
/// once the player presses yes or no.
/// </summary>
public class ConfirmDialog : MonoBehaviour
{
    public delegate void ConfirmAction();

    public Text msgTxt;
    public Button yesBtn;
    public Button noBtn;

    ConfirmAction onYes;
    ConfirmAction onNo;

    void Awake()
    {
        yesBtn.onClick.AddListener(Yes);
        noBtn.onClick.AddListener(No);
    }

    public void Confirm(string msg, ConfirmAction yes, ConfirmAction no)
    {
        onYes = yes;
        onNo = no;
        gameObject.SetActive(true);
        msgTxt.text = msg;
    }

    void Yes()
    {
        Answer(onYes);
    }

    void No()
    {
        Answer(onNo);
    }

    // The dialog hides before the callback, so a callback may open it again.
    void Answer(ConfirmAction action)
    {
        gameObject.SetActive(false);
        onYes = onNo = null;
        if (action != null)
        {
            action();
        }
    }
}
