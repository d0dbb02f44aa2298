/*
 * Defines ItemInfo, the serializable record for each store entry, and ItemRegistry, which holds
 * those records from the inspector. Setup replaces names and descriptions with localized text when
 * a tag is set, and reads per-item promotions from remote config. GetItemsInfo hands out the live
 * array, so ownership written by IAPStore and text set here land on the same objects the panel
 * shows.
 */
using UnityEngine;
using System.Collections.Generic;

#region ITEM_INFO

    [System.Serializable]
    public class ItemInfo
    {
        public string id;
        public string name;
        public string description;
        public string i8n_name_tag;
        public string i8n_descrition_tag;
        /// <summary>
        /// An item can belong to up to two packs; empty ids are ignored when matching.
        /// </summary>
        public string packId;
        public string packId2;
        public Sprite sprite;
        public bool isNew;
        public bool hasBlackFridayDiscount;
        public int discountPercentage;
        public bool isPack;
        public bool isPartOfPack;
        public bool needsConfirm;
        public ItemType itemType;

        public Color imageColor = Color.white;
        public Vector3 imageScale = Vector3.one;

        /// <summary>
        /// Computed at runtime by IAPStore from purchase records, so it is hidden from the
        /// inspector.
        /// </summary>
        [HideInInspector]
        public bool alreadyHave;

        public enum ItemType
        {
            AIRPLANE,
            UTIL,
            PACK
        }
    }

#endregion

public class ItemRegistry : MonoBehaviour
{
    public ItemInfo[] items;

    public void Setup()
    {
        LocalizeItemsText();
        CheckPromotions();
    }

    private void LocalizeItemsText()
    {
        for(var i = 0; i < items.Length; i++)
        {
            var item = items[i];

            if(!string.IsNullOrEmpty(item.i8n_name_tag))
            {
                item.name = LocalizeText(item.i8n_name_tag);
            }

            if(!string.IsNullOrEmpty(item.i8n_descrition_tag))
            {
                item.description = LocalizeText(item.i8n_descrition_tag);
            }
        }
    }

    private string LocalizeText(string tag)
    {
        return Localization.GlobalStr(tag);
    }

    public ItemInfo[] GetItemsInfo()
    {
        return items;
    }

    public List<ItemInfo> GetItemsPartOfPack(string packId)
    {
        var list = new List<ItemInfo>();

        for(var i = 0; i < items.Length; i++)
        {
            var item = items[i];

            if(item.isPartOfPack)
            {
                // The else-if adds an item only once, even when both pack ids match.
                if(!string.IsNullOrEmpty(item.packId) && packId == item.packId)
                {
                    list.Add(item);
                }
                else if(!string.IsNullOrEmpty(item.packId2) && packId == item.packId2)
                {
                    list.Add(item);
                }
            }
        }

        return list;
    }

    private void CheckPromotions()
    {
        for(var i = 0; i < items.Length; i++)
        {
            var item = items[i];

            // Owned items keep whatever promotion values they had before.
            if(item.alreadyHave)
            {
                continue;
            }

            // Keys are the id plus a suffix, so id x reads x_has_promotion, then
            // x_promo_percentage with 10 as the default.
            item.hasBlackFridayDiscount = RemoteConfigManager.GetBool(item.id + "_has_promotion", false);
        
            if(item.hasBlackFridayDiscount)
            {
                item.discountPercentage = RemoteConfigManager.GetInt(item.id + "_promo_percentage", 10);
            }
        }
    }
}
