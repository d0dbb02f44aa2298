using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
/// <summary>
/// Timed promo offer: remote config decides whether it may appear, how often, and the discount text
/// it shows.
/// </summary>
public class PromoInterstitial : MonoBehaviour {
    public ItemInfo itemInfo;

    public string remoteConfigId;
    public bool defaultRemoteConfigBool;

    public string promoDiscountRange = "40%-50% off";
    public string promoDiscountRangeRCID = "promo_interstitial_discount_range";

    public int mainTextPromoPerc = 70;
    public string mainTextPromoPercRCID = "promo_interstitial_mega_pack_percentage";

    public string waitToShowRCID = "promo_time_to_show_interstitial";

    public string ballonTextL8nTag = "PROMO_EACH_PLANE";
    public string mainTextL8nTag = "PROMO_UNLOCK_EVERYTHING";

    public bool checkOnStart = true;
    public bool checkOnAwake;

    public bool showIfcan = false;
    public bool pauseOnShow = false;
    public float waitToCheck = 0;
    public float showInterval = 300;

    /// <summary>
    /// Time where the interstitial have been shown
    /// </summary>
    static float lastTimeShowed;

    public Text ballonText;
    public Text mainText;


    public UnityEvent onCanShow;
    public UnityEvent onCanNotShow;
    public UnityEvent onShow;
    public UnityEvent onHide;
    public UnityEvent onCallback;
    public UnityEvent onCallToAction;
    public UnityEvent onBoughtCallback;

    Action _callback;
    Action _callbackToAction;

    bool _showing = false;

    #region MonoBehaviour functions

    void Awake()
    {
        if (!checkOnAwake)
        {
            return;
        }
        Check();
    }

    void Start()
    {
        if (!checkOnStart)
            return;

        Check();
    }


    void Check()
    {
        // Remote value in whole seconds; the inspector value is only the fallback, truncated to
        // int.
        showInterval = getShowIntervalInSeconds();

        if (waitToCheck > 0)
        {
            // Delay uses scaled time, so it does not run out while timeScale is 0.
            Invoke("CheckIfShouldShow", waitToCheck);
            return;
        }

        CheckIfShouldShow();
    }
    #endregion

    /// <summary>
    /// Gets the show interval in seconds.
    /// </summary>
    /// <returns>The show interval in seconds.</returns>
    public int getShowIntervalInSeconds()
    {
        return RemoteConfigManager.GetInt(waitToShowRCID, (int)showInterval);
    }

    /// <summary>
    /// Every time its called it checks if should be shown and calls the corresponding event.
    /// </summary>
    void CheckIfShouldShow()
    {
        if (ShouldShowAndPassedTime())
        {
            CanShow();
            return;
        }
        else
        {
            CanNotShow();
        }
    }


    /// <summary>
    /// Checks if interstitial can be shown
    /// </summary>
    /// <returns></returns>
    public bool ShouldShow()
    {
        if (!RemoteConfigManager.GetBool(remoteConfigId, defaultRemoteConfigBool))
        {
            return false;
        }

        // Owning the promoted item hides the offer for good.
        if (WeldaNoIAP.HasItem(itemInfo.id))
        {
            return false;
        }
        
        if (IngameTutorial.IsPlayerFirstTime())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Check if interstitial can be shown, looking if the required time have passed.
    /// </summary>
    /// <returns></returns>
    public bool ShouldShowAndPassedTime()
    {
        bool passedTime = false;
        // showedOnce and lastTimeShowed are static, so the interval is counted across every promo
        // instance and scene.
        if (showedOnce)
        {
            // Time.time is scaled, so time spent paused with timeScale 0 does not count towards
            // the interval.
            passedTime = Time.time - lastTimeShowed > showInterval;
        }
        else
        {
            passedTime = true;
        }

        // Time is checked first so the remote config and purchase lookups are skipped while still
        // inside the interval.
        return (passedTime) && ShouldShow();
    }


    /// <summary>
    /// Calls the can show event, and automatically shows if can.
    /// </summary>
    void CanShow()
    {
        onCanShow.Invoke();
        if (showIfcan)
        {
            Show();
        }
    }

    /// <summary>
    /// Calls the cannot show event.
    /// </summary>
    void CanNotShow()
    {
        onCanNotShow.Invoke();
    }

    /// <summary>
    /// Use this at any moment to show the interstitial if able to.
    /// </summary>
    public void ShowIfcan()
    {
        if (ShouldShowAndPassedTime())
        {
            Show();
        }
    }

    void Update()
    {
        if (_showing)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Hide();
            }
        }
    }


    public void Show(Action callback, Action callToAction)
    {
        // Set before anything else so later checks in any instance see the promo as shown.
        showedOnce = true;

        _showing = true;
        _callback = callback;
        _callbackToAction = callToAction;

        gameObject.SetActive(true);

        if (pauseOnShow)
        {
            // Pausing here must be matched by Hide; CallToAction alone does not restore timeScale.
            Time.timeScale = 0;
        }
        lastTimeShowed = Time.time;
        onShow.Invoke();

        SetupText();
    }

    static bool showedOnce = false;


    public void Show()
    {
        Show(null, null);
    }

    public void Hide()
    {
        _showing = false;

        gameObject.SetActive(false);
        onHide.Invoke();

        // The caller callback runs before timeScale is restored, so it still sees a paused game
        // when pauseOnShow is set.
        if (_callback != null)
        {
            _callback();
        }

        if (pauseOnShow)
        {
            Time.timeScale = 1.0f;
        }

        onCallback.Invoke();
    }

    public void CallToAction()
    {
        if (_callbackToAction != null)
        {
            _callbackToAction();
        }

        onCallToAction.Invoke();
        // Cleared so Escape cannot hide the offer while the purchase is in progress.
        _showing = false;

        // Invoke uses scaled time, so with timeScale 0 the purchase does not start until time
        // resumes.
        Invoke("TryBuy", 0.01f);
    }

    void TryBuy()
    {
        // Hide is passed as the store's first callback, so the store decides when the offer
        // closes.
        IAPStore.Instance.TryBuyItem(itemInfo, Hide, BoughCallback);
    }

    void BoughCallback()
    {
        onBoughtCallback.Invoke();
    }

    public void TryBuyPromo()
    {
        
    }

    public void SetupText()
    {
        ballonText.text = Localization.GlobalStr(ballonTextL8nTag) + "\n" + RemoteConfigManager.GetString(promoDiscountRangeRCID, promoDiscountRange);
        // Produces e.g. "<localized text> 70% off" with the default percentage.
        mainText.text = string.Format("{0} {1}% off", Localization.GlobalStr(mainTextL8nTag), RemoteConfigManager.GetInt(mainTextPromoPercRCID, mainTextPromoPerc));
    }
}
