/*
 * Shows the player's coin balance and lets them earn coins by watching a rewarded video ad. Start
 * hides the widget when no rewarded-ad manager exists. Otherwise it gives a first-time player with
 * zero coins 3 coins and subscribes to the reward event. It then polls every refreshTime seconds
 * to refresh the count and to dim the buttons while no video is loaded. A reward adds coins
 * through WeldaNoIAP, refreshes the display and fires onGotCoins, and OnDestroy removes the
 * subscription.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AD;
using UnityEngine.Events;
public class CoinsManager : MonoBehaviour
{
    
    /// <summary>
    /// Interval in seconds shared by both repeating polls; each first runs at once (delay 0) and
    /// then repeats at this rate.
    /// </summary>
    public float refreshTime = 1f;

    private RewardedADsManager rewardMan;
    public GameObject getCoinBtns;

    public CanvasRenderer[] canvRends;
    public Text amountTxt;
    public UnityEvent onGotCoins;


    void Start()
    {
        rewardMan = RewardedADsManager.Instance;
        // rewardMan stays null on this path, which is why OnDestroy checks it before
        // unsubscribing.
        if (rewardMan == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // FIRST TIME BONUS
        if (IngameTutorial.IsPlayerFirstTime() && WeldaNoIAP.Instance.GetCoinAmount() == 0)
        {
            WeldaNoIAP.Instance.GiveCoins(3);
            UpdateCoinsAmount();
        }

        rewardMan.OnGotReward += GainedCoins;

        InvokeRepeating("CheckIfVideoIsLoaded", 0f, refreshTime);
        InvokeRepeating("UpdateCoinsAmount", 0f, refreshTime);
    }

   
    void OnDestroy()
    {
        if (rewardMan == null)
        {
            return;
        }
        rewardMan.OnGotReward -= GainedCoins;
    }

    void CheckIfVideoIsLoaded()
    {
        // Buttons are fully opaque only when a video is ready; otherwise they drop to 0.4 alpha as
        // a visual hint.
        if (rewardMan.IsLoaded())
        {
            for (int i = 0; i < canvRends.Length; i++)
            {
                canvRends[i].SetAlpha(1);
            }
        }
        else
        {
            for (int i = 0; i < canvRends.Length; i++)
            {
                canvRends[i].SetAlpha(0.4f);
            }
        }
    }

    void UpdateCoinsAmount()
    {
        int coins = WeldaNoIAP.Instance.GetCoinAmount();
        amountTxt.text = coins.ToString();
    }

    public void OnGetCoinsAct()
    {
        // When offline, a new connection check starts and a message is shown; the ad manager is
        // not touched.
        if (!ConnectionChecker.IsConnected)
        {
            ConnectionChecker.Instance.RepeatCheck();
            WindowMessage.Instance.Show(Localization.GlobalStr("GP_OFFLINE"), Localization.GlobalStr("NO_REWARD_VIDEO_LOADED"));
            return;
        }

        if (rewardMan.IsLoaded())
        {
            rewardMan.Show();
        }
        else
        {
            WindowMessage.Instance.Show( " ", Localization.GlobalStr("NO_REWARD_VIDEO_LOADED") );
            CheckIfVideoIsLoaded();
        }
    }

    public void NotEnoughCoins()
    {
        GetComponent<AudioSource>().Play();

        // The sound plays on every call, but only one blink runs at a time; calls during a blink
        // do not restart it.
        if (alertingNoMoney) { return; }
        StartCoroutine("BlinkMoney");
    }

    bool alertingNoMoney;
    IEnumerator BlinkMoney()
    {
        alertingNoMoney = true;
        // Steps 0 to 4 give red, white, red, white, red at 0.15 s each (about 0.75 s), then the
        // colour is forced back to white.
        for (int i = 0; i < 5; i++)
        {
            amountTxt.color = i%2==0 ? Color.red : Color.white;
            yield return new WaitForSeconds(0.15f);
        }
        amountTxt.color = Color.white;
        alertingNoMoney = false;
    }

    void GainedCoins(int amount)
    {
        // total is only used for the log line; GiveCoins does the actual adding.
        int total = WeldaNoIAP.Instance.GetCoinAmount() + amount;
        Debug.Log("Gained Coins: " + amount + " Should have: " + total );
        WeldaNoIAP.Instance.GiveCoins(amount);

        UpdateCoinsAmount();
        CheckIfVideoIsLoaded();

        onGotCoins.Invoke();
    }

    
}
