/*
 * Base window for unlock messages. OnStart hides the content object and, unless ignoreOldUI is
 * set, builds a blackout sprite and a background button. Show raises onShow, fills the texts and
 * reveals the elements. After a delay it arms the window, so the next button press hides it and
 * calls the stored callback. With the old UI in use, OnStart must run before Show, which fades the
 * elements CreateUI creates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NewContentWindow : MonoBehaviour {

    public delegate void WindowAction();

    public UIScreenPosition bgPos;
    public UIScreenPosition blackoutPos;

    public string bgTexName;
    public string blackoutTexName;

    public string msgTitle = string.Empty;
    public string msgText = string.Empty;

    public float showTime = 0.5f;
    public float waitToActivate = 1;

    public float textProp;

    public GameObject contentObj;
    public Camera objCam;
    public Rect camProp;

    public Color titleColor;
    public Color messageColor;

    protected UIButton background;
    protected UISprite blackout;

    protected UITextInstance title;
    protected UITextInstance message;

    /// <summary>
    /// True only from the end of the activation delay until the first button press. This blocks
    /// closing while the window is still appearing and blocks a second close.
    /// </summary>
    protected bool waiting;

    public bool autoStart = false;

    public bool ignoreOldUI = false;

    public Text titleTxt;
    public Text messageTxt;

    WindowAction callback;

    public UnityEngine.Events.UnityEvent onShow;
    public UnityEngine.Events.UnityEvent onHide;

    void Start()
    {
        if (autoStart)
        {
            OnStart();
        }
    }

    public virtual void OnStart()
    {
        if (contentObj)
        {
            contentObj.SetActive(false);
        }
        CreateUI();
    }

    /// <summary>
    /// Each Show replaces the stored callback; the window only reacts to presses once
    /// WaitAndActivate completes.
    /// </summary>
    public virtual void Show(WindowAction call){
        onShow.Invoke();
        callback = call;

        ShowElements();

        StartCoroutine("WaitAndActivate",waitToActivate);
    }

    protected virtual void ShowElements()
    {
        if (!ignoreOldUI)
        {
            background.hidden = false;
            background.alphaFromTo(showTime, 0, 1, Easing.Circular.easeIn);
            blackout.hidden = false;
            blackout.alphaFromTo(showTime, 0, 0.2f, Easing.Circular.easeIn);
        }
        titleTxt.text = msgTitle;
        messageTxt.text = msgText;
        if (contentObj)
        {
            contentObj.SetActive(true);
        }


    }

    /// <summary>
    /// Adds 0.05 s to the delay, so with the default waitToActivate of 1 the window accepts input
    /// 1.05 s after Show.
    /// </summary>
    protected IEnumerator WaitAndActivate(float waitingTime)
    {       
        yield return new WaitForSeconds(waitingTime + 0.05f);
        waiting = true;
    }

    protected void HideElements()
    {
        onHide.Invoke();
        if (contentObj)
        {
            contentObj.SetActive(false);
        }
        if (ignoreOldUI)
        {
            return;
        }
        background.hidden = true;
        blackout.hidden = true;
    }
    /// <summary>
    /// Hides before calling the callback. A callback that shows this same window again, as chained
    /// unlock messages do, therefore starts from a hidden state.
    /// </summary>
    protected void Back()
    {
        HideElements();
        if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Matches the old UI's touch event signature; the parameterless public overload below behaves
    /// the same for other callers.
    /// </summary>
    protected void ButtonAction(UIButton btn)
    {
        if (waiting)
        {
            waiting = false;
            Back();
        }
    }
    
    public void ButtonAction()
    {
        if (waiting)
        {
            waiting = false;
            Back();
        }
    }

    protected virtual void CreateUI(){
        if (ignoreOldUI)
        {
            return;
        }
        // Creates a black sprite at 0.2 alpha with zIndex 10 on the gameplay UI, and a background
        // button on the hangar UI that closes the window on touch up. Both stay hidden until
        // ShowElements.
        blackout = UIManager.Instance.uiGameplay.addSprite("simplelifebar.png");
        blackoutPos.SetSizeAndPosition(blackout);
        blackout.color = new Color(0, 0, 0, 0.2f);
        blackout.zIndex = 10;
        blackout.hidden = true;

        background = UIButton.create(UIManager.Instance.uiHangarEnd, bgTexName, bgTexName);
        bgPos.SetSizeAndPosition(background);
        background.onTouchUp += ButtonAction;
        background.hidden = true;
    }
}
