// Stand-in for the WeldaNoIAP billing layer (an outside store service, not rebuilt): no purchase is ever paid, restore finds
// nothing, nothing is owned unless a test grants it; the coin wallet it carries is real and kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class WeldaNoIAP
{
    /// <summary>PlayerPrefs key of the coin balance.</summary>
    public const string CoinsPrefsKey = "WeldaNoIAP_coins";
    /// <summary>The item id whose grant makes HasNoADS true.</summary>
    public const string NoAdsItemId = "no_ads";
    /// <summary>What GetItemPriceAsString shows: no store is reachable, so no price is known.</summary>
    public const string UnknownPrice = "--";

    static readonly WeldaNoIAP instance = new WeldaNoIAP();
    // Items granted by tests through GrantForTest; held in memory only, never by a purchase.
    static readonly HashSet<string> granted = new HashSet<string>();

    WeldaNoIAP() { }

    public static WeldaNoIAP Instance { get { return instance; } }

    /// <summary>For tests only (nothing in the game or the host calls it): marks an item, pack, campaign or airplane store id as owned.</summary>
    public static void GrantForTest(string itemId)
    {
        if (itemId != null) granted.Add(itemId);
    }

    public static bool HasItem(string itemId) { return itemId != null && granted.Contains(itemId); }

    public static bool HasPack(string packId) { return HasItem(packId); }

    public static bool HasNoADS() { return HasItem(NoAdsItemId); }

    /// <summary>True when the airplane's store id (a public string member whose name contains "StoreID", any case) was granted.</summary>
    public static bool HasAirplane(object airplane) { return HasItem(StoreIdOf(airplane)); }

    /// <summary>True when the campaign's store id (its IAP_StoreID, or another public string member named like "StoreID") was granted.</summary>
    public static bool HasCampaign(object campaign) { return HasItem(StoreIdOf(campaign)); }

    /// <summary>Forgets every owned item (the test grants); the coin balance stays.</summary>
    public static void ClearAll() { granted.Clear(); }

    public static string GetItemPriceAsString(string itemId) { return UnknownPrice; }

    /// <summary>The store answers unpaid: the failure callback runs at once and nothing is granted.</summary>
    public void TryBuyItem(string itemId, Action onPurchased, Action onFailed)
    {
        Debug.Log("WeldaNoIAP stand-in: purchase of " + itemId + " not paid (no store).");
        if (onFailed != null) onFailed();
    }

    /// <summary>Restore finds nothing: the nothing-to-restore callback runs at once.</summary>
    public void RecheckItemsApple(Action<List<string>> onRestored, Action onFailed, Action onNothingToRestore)
    {
        Debug.Log("WeldaNoIAP stand-in: nothing to restore (no store).");
        if (onNothingToRestore != null) onNothingToRestore();
    }

    public int GetCoinAmount() { return PlayerPrefs.GetInt(CoinsPrefsKey, 0); }

    /// <summary>Adds coins to the balance; a zero or negative amount changes nothing.</summary>
    public void GiveCoins(int amount)
    {
        if (amount <= 0) return;
        PlayerPrefs.SetInt(CoinsPrefsKey, checked(GetCoinAmount() + amount));
        PlayerPrefs.Save();
    }

    public bool HasEnoughCoin(int amount) { return GetCoinAmount() >= amount; }

    /// <summary>Takes the coins and answers true; with too few coins (or a negative amount) it takes nothing and answers false.</summary>
    public bool TakeCoins(int amount)
    {
        if (amount < 0 || !HasEnoughCoin(amount)) return false;
        PlayerPrefs.SetInt(CoinsPrefsKey, GetCoinAmount() - amount);
        PlayerPrefs.Save();
        return true;
    }

    // The game's Airplane and Campaign classes live in Assembly-CSharp, which this assembly cannot see,
    // so their store id is read by name.
    static string StoreIdOf(object item)
    {
        if (item == null) return null;
        if (item is UnityEngine.Object unityObject && unityObject == null) return null;
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
        foreach (FieldInfo field in item.GetType().GetFields(flags))
            if (field.FieldType == typeof(string) && IsStoreIdName(field.Name))
                return (string)field.GetValue(item);
        foreach (PropertyInfo property in item.GetType().GetProperties(flags))
            if (property.PropertyType == typeof(string) && property.CanRead && property.GetIndexParameters().Length == 0 && IsStoreIdName(property.Name))
                return (string)property.GetValue(item, null);
        return null;
    }

    static bool IsStoreIdName(string name)
    {
        return name.Replace("_", "").ToLowerInvariant().Contains("storeid");
    }
}
