/*
 * Shows store items in pages over a fixed set of reusable StoreItem buttons, keeping a page marker
 * in step. Setup computes the page count and shows the current page, and Next and Back wrap
 * around. A button press reaches the store callback only for items not yet owned.
 */
using UnityEngine;
using System;

public class ItemsPanel : MonoBehaviour
{
    public GameObject buttomPrefab;
    public PageMarker pageMarker;

    public StoreItem[] storeItemsButtons;

    protected ItemInfo[] items;

    protected Action<ItemInfo> itemSelected;

    protected int numPages;
    protected int currPage;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Setup(ItemInfo[] items, Action<ItemInfo> callback)
    {
        this.items = items;
        // Ceiling division: 7 items on 3 buttons gives 7/3 = 2, plus 1 for the remainder, so 3
        // pages; there must be at least one button.
        numPages = items.Length/storeItemsButtons.Length;
        if(items.Length%storeItemsButtons.Length != 0)numPages += 1;
        pageMarker.Setup(numPages);

        // currPage is kept across Setup calls, so the store reopens on the page last viewed while
        // that page still exists.
        if(currPage >= numPages) currPage = 0;
        SetPageBtns(currPage);
        
        itemSelected = callback;
    }

    private void SetPageBtns(int page)
    {
        for(var i = 0; i < storeItemsButtons.Length; i++)
        {
            storeItemsButtons[i].gameObject.SetActive(false);
        }

        // Example: page 2 with 3 buttons covers items 6 to 8; with 7 items only the first button
        // is shown.
        var idx = page * storeItemsButtons.Length;
        var b = 0;

        for(var i = idx; i < (idx + storeItemsButtons.Length); i++)
        {
            if(i < items.Length)
            {
                storeItemsButtons[b].gameObject.SetActive(true);
                SetupButton(storeItemsButtons[b], items[i]);
            }
            b++;
        }

        pageMarker.SetPage(page);
    }

    /// <summary>
    /// Creates a separate button from the prefab and wires it to ItemSelected; AddButtonToPanel
    /// parents such a button under the panel.
    /// </summary>
    private GameObject InstantiateButtom(ItemInfo item)
    {
        var go = Instantiate(buttomPrefab) as GameObject;
        var comp = go.GetComponent<StoreItem>();
        var price = WeldaNoIAP.GetItemPriceAsString(item.id);
        comp.Setup(item, price, ItemSelected);
        return go;
    }

    private void SetupButton(StoreItem storeItm, ItemInfo item)
    {
        var price = WeldaNoIAP.GetItemPriceAsString(item.id);
        storeItm.Setup(item, price, ItemSelected);
    }

    private void AddButtonToPanel(GameObject go)
    {
        go.transform.parent = transform;
    }

    public void ItemSelected(ItemInfo item)
    {
        // Owned items are ignored, and this logs the same message as a missing callback.
        if(itemSelected != null && item.alreadyHave == false)
        {
            itemSelected(item);   
        }
        else
        {
            Debug.Log("No callback");
        }
    }

    public void Next()
    {
        currPage += 1;

        if(currPage >= numPages)
        {
            currPage = 0;
        }

        SetPageBtns(currPage);
    }

    public void Back()
    {
        currPage -= 1;

        if(currPage < 0)
        {
            currPage = numPages - 1;
        }

        SetPageBtns(currPage);
    }
}
