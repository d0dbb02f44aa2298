using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton asked when the player's airplane is lost: continue for the mission's restore
/// cost in coins, skip the mission for its skip cost (offered after repeated failures), give up,
/// or retry the mission through a purchase. Setup reads the costs at mission start and hides the
/// panel.
/// </summary>
public class IngameRetryCoins : MonoBehaviour
{
    static IngameRetryCoins instance;

    public static IngameRetryCoins Instance { get { return instance; } }

    public GameObject panel;

    public Text coinsTxt;
    public Text continueCostTxt;
    public Text skipCostTxt;

    public Button continueBtn;
    public Button giveUpBtn;
    public Button skipBtn;
    public Button retryBtn;

    /// <summary>The store item of a paid retry.</summary>
    public string retryStoreID;

    int restoreCost;
    int skipCost;

    Action onContinue;
    Action onGiveUp;
    Action onSkip;
    Action onRetry;

    void Awake()
    {
        instance = this;
        continueBtn.onClick.AddListener(Continue);
        giveUpBtn.onClick.AddListener(GiveUp);
        skipBtn.onClick.AddListener(Skip);
        retryBtn.onClick.AddListener(Retry);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void Setup()
    {
        Mission mission = MissionManager.Instance.CurrentMission;
        restoreCost = mission.restoreCost;
        skipCost = mission.skipCost;
        panel.SetActive(false);
    }

    /// <summary>
    /// offerSkip shows the skip option; the callbacks run after the panel hides.
    /// </summary>
    public void Show(bool offerSkip, Action continueCall, Action giveUpCall, Action skipCall, Action retryCall)
    {
        onContinue = continueCall;
        onGiveUp = giveUpCall;
        onSkip = skipCall;
        onRetry = retryCall;

        panel.SetActive(true);
        skipBtn.gameObject.SetActive(offerSkip);
        continueCostTxt.text = restoreCost.ToString();
        skipCostTxt.text = skipCost.ToString();
        ShowCoins();
    }

    void ShowCoins()
    {
        coinsTxt.text = WeldaNoIAP.Instance.GetCoinAmount().ToString();
    }

    void Continue()
    {
        if (WeldaNoIAP.Instance.TakeCoins(restoreCost))
        {
            Choose(onContinue);
        }
        else
        {
            NotEnoughCoins();
        }
    }

    void Skip()
    {
        if (WeldaNoIAP.Instance.TakeCoins(skipCost))
        {
            Choose(onSkip);
        }
        else
        {
            NotEnoughCoins();
        }
    }

    void GiveUp()
    {
        Choose(onGiveUp);
    }

    /// <summary>
    /// Only a paid purchase retries; an unpaid one leaves the choice open.
    /// </summary>
    void Retry()
    {
        WeldaNoIAP.Instance.TryBuyItem(retryStoreID, () => Choose(onRetry), ShowCoins);
    }

    void NotEnoughCoins()
    {
        ShowCoins();
        CoinsManager coinsManager = CoinsManagerHolder.CoinsManager;
        if (coinsManager != null)
        {
            coinsManager.NotEnoughCoins();
        }
    }

    void Choose(Action action)
    {
        panel.SetActive(false);
        onContinue = onGiveUp = onSkip = onRetry = null;
        if (action != null)
        {
            action();
        }
    }
}
