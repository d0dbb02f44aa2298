/*
 * Handles the store button. When offline it shows an error and rechecks the connection; otherwise
 * it opens the store, first through the promo interstitial when that wants to show. onShow fires
 * on every path, while onHide and onItemBrought relay the store's callbacks.
 */
using UnityEngine;

public class ShowStoreCallbacks : MonoBehaviour
{
    public PromoInterstitial promo;

    public UnityEngine.Events.UnityEvent onShow;
    public UnityEngine.Events.UnityEvent onHide;
    public UnityEngine.Events.UnityEvent onItemBrought;

    protected bool brought;

    public void OnButton()
    {
        if(!ConnectionChecker.IsConnected)
        {
            onShow.Invoke();
            ConnectionChecker.Instance.RepeatCheck();
            WindowMessage.Instance.Show(Localization.GlobalStr("GP_OFFLINE"), Localization.GlobalStr("CONNECTION_ERROR"), OnHide);

            return;
        }

        if(promo.ShouldShow())
        {
            onShow.Invoke();
            // The store opens only once the promo calls its first callback.
            promo.Show(() => IAPStore.Instance.Show(OnHide, OnItemBrought), null);
        }
        else
        {
            ShowStore();
        }
    }

    private void ShowStore()
    {
        onShow.Invoke();
        IAPStore.Instance.Show(OnHide, OnItemBrought);
    }

    public void OnItemBrought()
    {
        onItemBrought.Invoke();
    }

    private void OnHide()
    {
        onHide.Invoke();
    }
}
