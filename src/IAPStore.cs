/*
 * Runs the in-app store screen as a singleton created on first use from a Resources prefab. A
 * selection from the item panel, or an outside TryBuyItem call, records the pending item and may
 * ask for confirmation on packs. It then locks the panel and asks WeldaNoIAP to buy the item. The
 * success or failure callback unlocks the panel, grants pack contents, showcases bought airplanes
 * one at a time and refreshes item status. waitingCofirm, lockedWaiting and hideWhenFinishedBuying
 * carry that state between the asynchronous callbacks, and the restore region reruns purchase
 * verification and reports the result in a message window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IAPStore : MonoBehaviour
{
    private static IAPStore instance;

    public ItemRegistry itemRegistry;

    public ItemsPanel itemsPanel;
    
    public UnityEngine.Events.UnityEvent onSetup;
    public UnityEngine.Events.UnityEvent onShow;
    public UnityEngine.Events.UnityEvent onHide;
    public UnityEngine.Events.UnityEvent onItemBrought;
    public GameObject canvas;

    public GameObject lockedWaitingPanel;
    /// <summary>
    /// True while a purchase, a restore or an airplane showcase is pending; it blocks closing with
    /// Escape and blocks new selections.
    /// </summary>
    protected bool lockedWaiting;

    /// <summary>
    /// Set by TryBuyItem and cleared by Show; when true, the store closes itself after a denied
    /// purchase or at the end of an airplane showcase.
    /// </summary>
    protected bool hideWhenFinishedBuying;

    public ConfirmDialogUI confirmDialog;
    protected ItemInfo waitingCofirm;

    protected Action hideCallback;
    protected Action itemBroughtCallback;

    protected List<string> newAirplanesToShow; 

    protected Airplane displayingPlane;

    /// <summary>
    /// The first access loads the prefab, instantiates it and runs Setup; in this class the field
    /// is assigned only here, so a copy placed in a scene is not picked up.
    /// </summary>
    public static IAPStore Instance
    {
        get 
        {
            if(instance == null)
            {
                var go = Resources.Load("IAPStore") as GameObject;
                var inst = Instantiate(go);

                instance = inst.GetComponent<IAPStore>();
                instance.Setup();
            }     
            
            return instance; 
        }
    }

	protected void Setup ()
    {
        if(onSetup != null)
        {
            onSetup.Invoke();
        }   

        SetupItemsInfo(); 
    }

    private void SetupItemsInfo()
    {
        var items = itemRegistry.GetItemsInfo();
        // Ownership must be written before registry Setup, because CheckPromotions skips items
        // already owned; GetItemsInfo returns the registry's own array, so the panel sees both
        // changes.
        CheckItemInfoStatus(items);
        itemRegistry.Setup();
        itemsPanel.Setup(items, ItemSelected);
    }

    public void Show(Action hideCallback, Action itemBroughtCallback)
    {
        this.hideCallback = hideCallback;
        this.itemBroughtCallback = itemBroughtCallback;
        Show();
    }

    /// <summary>
    /// This parameterless overload keeps whatever hide and bought callbacks were set last.
    /// </summary>
    public void Show()
    {
        SetupItemsInfo();
        
        itemsPanel.Show(); 
        canvas.SetActive(true);
        onShow.Invoke();
        GameEventsManager.Instance.OpenedIAPStore();

        hideWhenFinishedBuying = false;
    }

    /// <summary>
    /// Unlike Show and Hide, this method and HideWithoutCallback skip the UnityEvents, callbacks
    /// and analytics events; they are used for leaving and returning from the airplane showcase.
    /// </summary>
    private void ShowWithoutCallback()
    {
        itemsPanel.Show(); 
        canvas.SetActive(true);
    }

    public void Hide()
    {
        itemsPanel.Hide();
        onHide.Invoke();
        canvas.SetActive(false);

        if(hideCallback != null)hideCallback();

        GameEventsManager.Instance.ClosedIAPStore();
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape) && !lockedWaiting)
        {
            Hide();
        }   
    }

    private void HideWithoutCallback()
    {
        itemsPanel.Hide();
        canvas.SetActive(false);
    }

    private void LockPanel(bool doLock)
    {
        lockedWaiting = doLock;
        lockedWaitingPanel.SetActive(doLock);
    }

    public bool IsLockedWaiting()
    {
        return lockedWaiting;
    }

    public void ItemSelected(ItemInfo item)
    {
        if(item == null)
        {
            Debug.LogError("Item is null.");
            return;
        }

        if(IsLockedWaiting())
        {
            CL.L("Is Locked and waiting");
            return;
        }

        waitingCofirm = item;

        if(item.isPack)
        {
            if(item.needsConfirm)
            {
                // Packs that need confirmation lock the panel only once the dialog is accepted, in
                // ConfirmedPack.
                confirmDialog.Show(item.name, item.description, ConfirmedPack, DeniedPack);
            }
            else
            {
                LockPanel(true);
                WeldaNoIAP.Instance.TryBuyItem(item.id, ConfirmedPurchase, DeniedPurchase);
            }
        }
        else
        {
            LockPanel(true);
            WeldaNoIAP.Instance.TryBuyItem(item.id, ConfirmedPurchase, DeniedPurchase);
        }
    }

    /// <summary>
    /// Tries the buy a specif Item coming from a external script.
    /// </summary>
    /// <param name="item">Item.</param>
    public void TryBuyItem(ItemInfo item, Action hideCallback, Action itemBoughtCallback)
    {
        Show(hideCallback, itemBoughtCallback);
        
        // Set after Show, because Show clears hideWhenFinishedBuying.
        waitingCofirm = item;
        hideWhenFinishedBuying = true;

        if(item.isPack)
        {
            if(item.needsConfirm)
            {
                confirmDialog.Show(item.name, item.description, ConfirmedPack, DeniedPack);
            }
            else
            {
                LockPanel(true);
                WeldaNoIAP.Instance.TryBuyItem(item.id, ConfirmedPurchase, DeniedPurchase);
            }
        }
        else
        {
            LockPanel(true);
            WeldaNoIAP.Instance.TryBuyItem(item.id, ConfirmedPurchase, DeniedPurchase);
        }
    }

    IEnumerator WaitAndBuy(string itemName)
    {
        yield return new WaitForSeconds(2.0f);
        WeldaNoIAP.Instance.TryBuyItem(itemName, ConfirmedPurchase, DeniedPurchase);
    }

    private void ConfirmedPurchase()
    {
        // ShowNewAirplane may set lockedWaiting again right after this, without the waiting panel,
        // for the showcase.
        LockPanel(false);

        if(waitingCofirm != null && waitingCofirm.isPack)
        {
            ValidadePack(waitingCofirm);
        }

        if(waitingCofirm != null && waitingCofirm.itemType == ItemInfo.ItemType.AIRPLANE)
        {
            ShowNewAirplane(waitingCofirm.id);
        }

        waitingCofirm = null;

        if(itemBroughtCallback != null)itemBroughtCallback();

        SetupItemsInfo();
    }

    /// <summary>
    /// Marks the store busy, hides it and hands the instantiated airplane to NewContentController,
    /// which calls BackFromNewAirplane when the player leaves.
    /// </summary>
    private void ShowNewAirplane(string id)
    {
        lockedWaiting = true;

        var airplaneComp = PlaneManager.Instance.InstantiateCompByStoreID(id);

        if(airplaneComp == null)
        {
            return;
        }   

        HideWithoutCallback();
        displayingPlane = airplaneComp;
        NewContentController.Instance.ShowAirplane(airplaneComp, BackFromNewAirplane);
        GameEventsManager.Instance.BoughtAirplane(airplaneComp.pName);
    }

    private void BackFromNewAirplane()
    {
        Destroy(displayingPlane.gameObject);

        // Example: a mega pack with three airplanes shows the first from ValidadeMegaPack and
        // queues two. Each return shows the next one, and the third return falls to the else
        // branch, which closes or reopens the store and unlocks it.
        if(newAirplanesToShow != null && newAirplanesToShow.Count > 0)
        {
            ShowNewAirplane(newAirplanesToShow[0]);
            newAirplanesToShow.RemoveAt(0);
        }
        else
        {
            if(hideWhenFinishedBuying)
            {
                Hide();
            }
            else
            {
                ShowWithoutCallback();
            }

            lockedWaiting = false;
        }        
    }

    /// <summary>
    /// Unlocks the panel; only outside TryBuyItem flows close the store on failure.
    /// </summary>
    private void DeniedPurchase()
    {
        LockPanel(false);

        if(hideWhenFinishedBuying)
        {
            Hide();
        }
    }

    /// <summary>
    /// Reached when the confirm dialog is accepted; it buys the item that the selection stored in
    /// waitingCofirm.
    /// </summary>
    private void ConfirmedPack()
    {
        LockPanel(true);
        WeldaNoIAP.Instance.TryBuyItem(waitingCofirm.id, ConfirmedPurchase, DeniedPurchase);
    }

    private void DeniedPack()
    {
        LockPanel(false);
    }

    /// <summary>
    /// Ids matching neither case grant nothing here but still go through the airplane check in
    /// ConfirmedPurchase.
    /// </summary>
    private void ValidadePack(ItemInfo item)
    {
        switch(item.id)
        {
            //Add pack items here.
            case "pack_starter":
                Player.Instance.AddScore(300000);
                ShowNewAirplane("airp_miragef1");
                Debug.Log("Starter Pack");
            break;
        }

        switch(item.id)
        {
            case "pack_mega":
                ValidadeMegaPack();
            break;
        }
    }

    /// <summary>
    /// Adds 300000 score and queues every airplane-type item whose packId or packId2 is pack_mega;
    /// at least one must exist, since the first is taken by index.
    /// </summary>
    private void ValidadeMegaPack()
    {
        Player.Instance.AddScore(300000);
        newAirplanesToShow = new List<string>();

        var infos = itemRegistry.GetItemsPartOfPack("pack_mega");

        foreach(var info in infos)
        {
            if(info.itemType == ItemInfo.ItemType.AIRPLANE)
            {
                newAirplanesToShow.Add(info.id);
            }
        }

        ShowNewAirplane(newAirplanesToShow[0]);
        newAirplanesToShow.RemoveAt(0);
    }

    private void CheckItemInfoStatus(ItemInfo[] items)
    {
        for(var i = 0; i < items.Length; i++)
        {
            // An item counts as owned if it was bought directly or, for pack members, if either of
            // its packs was bought.
            var has = WeldaNoIAP.HasItem(items[i].id);

            items[i].alreadyHave = has;

            if(items[i].isPartOfPack)
            {
                items[i].alreadyHave = has || WeldaNoIAP.HasPack(items[i].packId) || WeldaNoIAP.HasPack(items[i].packId2);
            }
        }
    }

    #region RESTORE

    public void RestoreItemPurchases()
    {
        LockPanel(true);
        WeldaNoIAP.Instance.RecheckItemsApple(UpdateRestoredItems, FailedRestoreItems, NothingToRestore);
    }

    public void RestoreItemPurchases(Action onEnd)
    {
        LockPanel(true);
        // The three lambdas handle success, failure and nothing to restore, each passing onEnd
        // along.
        WeldaNoIAP.Instance.RecheckItemsApple(
        (List<string> itemList) =>
        {
            UpdateRestoredItems(itemList, onEnd);
        },
        () =>
        {
            FailedRestoreItems(onEnd);
        },
        () =>
        {
            NothingToRestore(onEnd);
        });
    }

    public void UpdateRestoredItems(List<string> itemList)
    {
        UpdateRestoredItems(itemList, null);
    }

    public void UpdateRestoredItems(List<string> itemList, Action callback)
    {
        if (itemList == null || itemList.Count == 0)
        {
            Debug.Log("No item to restore");
            return;
        }
        // Example: items a and b give the header, a blank line, then a, a comma and a tab, then b
        // and a tab.
        string items = Localization.GlobalStr("RESTORED_PURCHASES_ITEMS");
        items += "\n\n";
        var idx = 0;
        var last = itemList.Count;

        foreach (var item in itemList)
        {
            items += item;

            if (idx < last - 1)
            {
                items += ",";
            }

            items += "\t";
            idx++;
        }

        WindowMessage.Instance.Show(Localization.GlobalStr("RESTORE_PURCHASES"), items, () =>
        {
            LockPanel(false);

            if(callback != null)
            {
                callback();//restured
            }

        });

        // These run right away, before the player dismisses the message window.
        SetupItemsInfo();
        onItemBrought.Invoke();
    }

    private void FailedRestoreItems()
    {
        FailedRestoreItems(null);
    }

    private void FailedRestoreItems(Action callback)
    {
        WindowMessage.Instance.Show(Localization.GlobalStr("RESTORE_PURCHASES"), Localization.GlobalStr("CONNECTION_ERROR"), () =>
        {
            LockPanel(false);

            if(callback != null)
            {
                callback();//restured
            }
        });
    }

    private void NothingToRestore()
    {
        NothingToRestore(null);
    }

    private void NothingToRestore(Action callback)
    {
        WindowMessage.Instance.Show(Localization.GlobalStr("RESTORE_PURCHASES"), Localization.GlobalStr("NOTHING_TO_RESTORE"), () =>
        {
            LockPanel(false);

            if(callback != null)
            {
                callback();//restured
            }
        });
    }

    public void ClearAll()
    {
        WeldaNoIAP.ClearAll();
    }
    #endregion
}
