/*
 * Runs a one-time purchase recheck at startup. It survives scene loads and waits for the inventory
 * to load and the IAP layer to initialize. If the PlayerPrefs flag is unset, it rechecks items and
 * saves the inventory. It then waits for saving to finish and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using FO_IAP;

public class StoreStarter : MonoBehaviour
{
    WeldaNoUIAP_Layer folayer;
    WeldaNoIAPInventory foinv;

    bool restored;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        folayer = WeldaNoUIAP_Layer.Instance;
        foinv   = WeldaNoIAPInventory.Instance;
    }

    IEnumerator Start()
    {
        //Wait for the inventory to finish loading
        while (foinv.IsLoading)
            yield return 0;

        //Wait for the IAP layer to initialize
        while (!folayer.IsInitialized())
            yield return new WaitForSeconds(0.1f);

        RecheckStoreItemsIfNeeded();

        if (restored)
        {
            foinv.Save();
        }
        while (foinv.IsSaving)
            yield return 0;

        Destroy(gameObject);
    }

    private void RecheckStoreItemsIfNeeded()
    {
        if(PlayerPrefs.GetInt("store_items_checked", 0) == 0)
        {
            // The flag is set before the recheck, so later launches skip it whatever the recheck
            // does.
            PlayerPrefs.SetInt("store_items_checked", 1);
            folayer.RecheckItems();
            restored = true;
        }
    }
}
