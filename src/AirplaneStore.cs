using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's airplane store: shows the selected airplane on its spot with its name and status
/// (owned, price, rent, locked, not allowed in the mission) and the player's money, and buys it:
/// with money, with coins as a rental, or through the in-app store (which answers unpaid here).
/// </summary>
public class AirplaneStore : MonoBehaviour
{
    private static AirplaneStore instance;
    public static AirplaneStore Instance
    {
        get { return instance; }
    }

    /// <summary>The store panel; may be empty.</summary>
    public GameObject storePanel;
    /// <summary>Where the selected airplane model is shown.</summary>
    public Transform planeSpot;
    public Text planeNameTxt;
    public Text statusTxt;
    public GameObject moneyPanel;
    public Text moneyTxt;

    private int selectedIndex;
    private GameObject displayedPlane;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the model of the airplane at that index on the plane spot, in place of the last one; it
    /// becomes the hangar's slot, so the airplane shown is the one selected.
    /// </summary>
    public void InstantiatePlane(int index)
    {
        Airplane prefab = PlaneManager.Instance.GetAirplaneCompByIndex(index);
        if (prefab == null)
        {
            Debug.Log("Airplane with index: [" + index + "] Dont exist.");
            return;
        }
        Hangar.Instance.SetSlot(index);
        selectedIndex = index;
        if (displayedPlane != null)
        {
            Destroy(displayedPlane);
        }
        displayedPlane = Instantiate(prefab.gameObject) as GameObject;
        if (planeSpot != null)
        {
            displayedPlane.transform.parent = planeSpot;
            displayedPlane.transform.localPosition = Vector3.zero;
            displayedPlane.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// The carousel (or the hangar) chose an airplane: it becomes the hangar slot, is shown and its
    /// status is written.
    /// </summary>
    public void SelectedPlane(int index)
    {
        Hangar.Instance.SetSlot(index);
        if (index != selectedIndex || displayedPlane == null)
        {
            InstantiatePlane(index);
        }
        selectedIndex = index;
        ShowStatus();
    }

    public void ShowStore()
    {
        if (storePanel != null)
        {
            storePanel.SetActive(true);
        }
        if (AirplaneMenuSelection.Instance != null)
        {
            AirplaneMenuSelection.Instance.Show();
        }
        ShowStatus();
    }

    /// <summary>
    /// Writes the selected airplane's name and status and the player's money.
    /// </summary>
    public void ShowStatus()
    {
        Airplane a = PlaneManager.Instance.GetAirplaneCompByIndex(selectedIndex);
        if (moneyPanel != null)
        {
            moneyPanel.SetActive(true);
        }
        if (moneyTxt != null)
        {
            moneyTxt.text = "$" + Player.Instance.score;
        }
        if (a == null)
        {
            return;
        }
        if (planeNameTxt != null)
        {
            planeNameTxt.text = a.pName;
        }
        if (statusTxt != null)
        {
            statusTxt.text = StatusText(selectedIndex, a);
        }
    }

    private string StatusText(int index, Airplane a)
    {
        PlaneManager pm = PlaneManager.Instance;
        if (!pm.CheckRequisites(index))
        {
            return Localization.GlobalStr("HANG_LOCKED");
        }
        if (!pm.CheckMissionsRequirement(index))
        {
            return Localization.GlobalStr("HANG_FORBIDDEN");
        }
        if (Hangar.Instance.AlreadyHave(index))
        {
            return Localization.GlobalStr("HANG_OWNED");
        }
        if (a.isIAP)
        {
            return WeldaNoIAP.GetItemPriceAsString(a.storeID);
        }
        if (a.costCoins)
        {
            return Localization.GlobalStr("RENT") + ": " + a.coinsPrice;
        }
        return "$" + a.price;
    }

    public void HidePlayerMoney()
    {
        if (moneyPanel != null)
        {
            moneyPanel.SetActive(false);
        }
    }

    /// <summary>
    /// A locked airplane was chosen: says why it cannot be had.
    /// </summary>
    public void PlaneUnavailable(int index)
    {
        AudioHolder.Instance.Denied();
        Airplane a = PlaneManager.Instance.GetAirplaneCompByIndex(index);
        string name = a != null ? a.pName : string.Empty;
        string key = PlaneManager.Instance.CheckRequisites(index) ? "HANG_FORBIDDEN" : "HANG_LOCKED";
        WindowMessage.Instance.Show(name, Localization.GlobalStr(key));
    }

    /// <summary>
    /// The buy button: gets the selected airplane if it is unlocked and allowed, paying with money,
    /// renting it for coins or buying it in the in-app store; an owned airplane needs nothing.
    /// </summary>
    public void BuyPlane()
    {
        int index = selectedIndex;
        PlaneManager pm = PlaneManager.Instance;
        Airplane a = pm.GetAirplaneCompByIndex(index);
        if (a == null)
        {
            return;
        }
        if (!pm.CheckRequisites(index) || !pm.CheckMissionsRequirement(index))
        {
            PlaneUnavailable(index);
            return;
        }
        if (Hangar.Instance.AlreadyHave(index))
        {
            return;
        }
        if (a.isIAP)
        {
            WeldaNoIAP.Instance.TryBuyItem(a.storeID,
                () => {
                    Hangar.Instance.PlaneBrought(index);
                    AddMark(index, false);
                    GameEventsManager.Instance.BoughtAirplane(a.pName);
                    ShowStatus();
                },
                () => { ShowStatus(); });
            return;
        }
        if (a.costCoins)
        {
            if (AirplaneRental.Instance.TryRentAirplane(a))
            {
                Hangar.Instance.PlaneRented(index);
                AddMark(index, true);
                ShowStatus();
            }
            else
            {
                CoinsManagerHolder.CoinsManager.NotEnoughCoins();
            }
            return;
        }
        Player player = Player.Instance;
        if (player.score < a.price)
        {
            AudioHolder.Instance.Denied();
            WindowMessage.Instance.Show(a.pName, Localization.GlobalStr("HANG_NO_MONEY"));
            return;
        }
        player.AddScore(-a.price);
        Hangar.Instance.PlaneBrought(index);
        player.Save();
        AddMark(index, false);
        GameEventsManager.Instance.BoughtAirplane(a.pName);
        ShowStatus();
    }

    private void AddMark(int index, bool coins)
    {
        if (AirplaneMenuSelection.Instance == null)
        {
            return;
        }
        if (coins)
        {
            AirplaneMenuSelection.Instance.AddCoinMark(index);
        }
        else
        {
            AirplaneMenuSelection.Instance.AddCheckmark(index);
        }
    }
}
