/*
 * Runs a singleton popup offering the starter pack. Show keeps the bought and canceled callbacks,
 * and cancels at once if the pack is already owned. Buy asks WeldaNoIAP for the pack, using Cancel
 * as the failure path. Confirmed and Cancel run their callback before Hide clears both, so each
 * fires at most once per Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StarterPackStore : MonoBehaviour
{
    public GameObject canvas;
    public GameObject storeBtn;
    public Image btnImg;
    public Sprite sptStoreOpen;
    public Sprite sptStoreClosed;

    public UnityEngine.Events.UnityEvent onShow;

    protected Action broughtCallback;
    protected Action canceledCallback;

    protected static StarterPackStore instance; 
    public static StarterPackStore Instance{ get { return instance; } }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void Start()
    {
        // Hides a canvas left active in the scene.
        if (canvas.activeInHierarchy)
        {
            canvas.SetActive(false);
        }
    }

    public void Show(Action broughtCallback, Action canceledCallback)
    {
        this.broughtCallback = broughtCallback;
        this.canceledCallback = canceledCallback;

        if(WeldaNoIAP.HasPack("pack_starter"))
        {
            Cancel();    
            return;
        }

        canvas.SetActive(true);
        // The store button sprite shows open while the popup is up and closed after Hide.
        btnImg.sprite = sptStoreOpen;
        onShow.Invoke();
    }

    private void Hide()
    {
        btnImg.sprite = sptStoreClosed;

        if (canvas)
            canvas.SetActive(false);

        broughtCallback = canceledCallback = null;
    }

    public void Buy()
    {
        WeldaNoIAP.Instance.TryBuyItem("pack_starter", Confirmed, Cancel);        
    }

    private void Confirmed()
    {
        if(broughtCallback != null)
        {
            broughtCallback();    
        }

        Hide();
    }

    public void Cancel()
    {
        if(canceledCallback != null)
        {
            canceledCallback();
        }

        Hide();
    }
}
