using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's ammo store for the current slot: one line per weapon (name, amount of maximum,
/// price) and the player's money; a buy button adds one unit for the weapon's price in money.
/// </summary>
public class WeaponsStore : MonoBehaviour
{
    private static WeaponsStore instance;
    public static WeaponsStore Instance
    {
        get { return instance; }
    }

    /// <summary>The store panel; this object when empty.</summary>
    public GameObject storePanel;
    /// <summary>One text per weapon, in slot order.</summary>
    public Text[] weaponTxts = new Text[0];
    public Text moneyTxt;

    private CAmmoContainer[] weapons = new CAmmoContainer[0];

    void Awake()
    {
        instance = this;
    }

    private GameObject Panel
    {
        get { return storePanel != null ? storePanel : gameObject; }
    }

    /// <summary>
    /// Shows the store for these weapons (the slot's own, which the store changes in place).
    /// </summary>
    public void ShowStore(CAmmoContainer[] slotWeapons)
    {
        weapons = slotWeapons ?? new CAmmoContainer[0];
        Panel.SetActive(true);
        Refresh();
    }

    /// <summary>
    /// Owned in-app airplanes fly with every weapon full.
    /// </summary>
    public void SetIAPFullAmmo()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].amount = weapons[i].maxAmount;
        }
        Refresh();
    }

    /// <summary>
    /// A buy button: one more unit of that weapon, up to its maximum, for its price.
    /// </summary>
    public void AddAmmo(int weaponIndex)
    {
        if (weaponIndex < 0 || weaponIndex >= weapons.Length)
        {
            return;
        }
        CAmmoContainer w = weapons[weaponIndex];
        Player player = Player.Instance;
        if (w.amount >= w.maxAmount || player.score < w.price)
        {
            AudioHolder.Instance.Denied();
            return;
        }
        player.AddScore(-w.price);
        w.amount++;
        Hangar.Instance.AddAmmo(weapons);
        player.Save();
        AudioHolder.Instance.Click();
        Refresh();
    }

    /// <summary>
    /// Hides the store; backToPlaneStore (the store's back button) returns the hangar to the plane
    /// store.
    /// </summary>
    public void Hide(bool backToPlaneStore)
    {
        Panel.SetActive(false);
        if (backToPlaneStore)
        {
            Hangar.Instance.BackFromWeaponStore();
        }
    }

    private void Refresh()
    {
        for (int i = 0; i < weaponTxts.Length; i++)
        {
            if (weaponTxts[i] == null)
            {
                continue;
            }
            if (i < weapons.Length)
            {
                CAmmoContainer w = weapons[i];
                weaponTxts[i].text = w.aName + ": " + w.amount + "/" + w.maxAmount + "  $" + w.price;
            }
            else
            {
                weaponTxts[i].text = string.Empty;
            }
        }
        if (moneyTxt != null)
        {
            moneyTxt.text = "$" + Player.Instance.score;
        }
    }
}
