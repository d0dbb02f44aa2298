/*
 * Drives one store button. Setup fills the image, name, price and the owned and new markers from
 * an ItemInfo, and OnSelected passes that item to the callback given to Setup. The promotion tag
 * is created from its prefab the first time a discount shows, then reused, shown or hidden on
 * later Setups.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour
{
    public Image image;
    public Image alreadyHaveImage;

    public Image priceBg;
    public Text name;
    public Text price;
    public GameObject newTag;
    public GameObject blackFridayTagPref;
    private BlackFridayTag blackFridayTag;

    protected Action<ItemInfo> callback;
    protected ItemInfo item;

    public void Setup(ItemInfo item, string priceStr, Action<ItemInfo> actionCallback)
    {
        this.item = item;
        this.image.sprite = item.sprite;
        this.image.color = item.imageColor;
        this.image.rectTransform.localScale = item.imageScale;
        this.name.text = item.name;
        // Owned items show dashes instead of a price.
        this.price.text = item.alreadyHave ? "-----" : priceStr;
        this.alreadyHaveImage.enabled = item.alreadyHave;
        this.callback = actionCallback;
        this.newTag.SetActive(item.isNew);
        CheckBlackFridayTag();
    }

    private void CheckBlackFridayTag()
    {
        if(item.hasBlackFridayDiscount)
        {
            if(blackFridayTag == null)
            {
                // Instantiated at the origin, then parented to this button and placed by
                // SetTransform.
                var go = (GameObject)Instantiate(blackFridayTagPref, Vector3.zero, Quaternion.identity);

                if(go)
                {
                    blackFridayTag = go.GetComponent<BlackFridayTag>();
                    blackFridayTag.transform.parent = transform;
                    blackFridayTag.SetTransform();
                }
            }
            else
            {
                blackFridayTag.gameObject.SetActive(true);
            }

            blackFridayTag.SetPercentage(item.discountPercentage);
        }
        else if(blackFridayTag != null)
        {
            blackFridayTag.gameObject.SetActive(false);
        }
    }

    public void OnSelected()
    {
        Selected();
    }

    private void Selected()
    {
        // Setup must have run first so that callback is set.
        callback(item);
    }
}
