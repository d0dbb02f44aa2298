using UnityEngine;

/// <summary>
/// An airplane prefab's data: id and name, how it is owned (bought with money, rented with coins or
/// sold as an in-app purchase), ammo limits per weapon, whether it lands on a carrier, its cockpit
/// and landing gears.
/// </summary>
public class Airplane : MonoBehaviour
{
    public enum Generation
    {
        FIRST,
        SECOND,
        THIRD
    }

    public int id;
    public string pName;

    /// <summary>Store id of the in-app purchase (read by WeldaNoIAP.HasAirplane).</summary>
    public string storeID;
    public bool isIAP;

    /// <summary>Price in the player's money for a plane bought in game.</summary>
    public int price;

    /// <summary>Rented with coins for rentalDuration missions instead of bought.</summary>
    public bool costCoins;
    public int coinsPrice;
    public int rentalDuration;

    /// <summary>Maximum amount of each weapon, in the order of the hangar's weapons.</summary>
    public int[] ammoLimit;

    public bool carrierLanding;

    public Cockpit cockpit;

    /// <summary>Landing gear objects, hidden in flight and shown for landing.</summary>
    public GameObject[] landingGears = new GameObject[0];

    public void ShowLandingGears()
    {
        for (int i = 0; i < landingGears.Length; i++)
        {
            if (landingGears[i] != null)
            {
                landingGears[i].SetActive(true);
            }
        }
    }
}
