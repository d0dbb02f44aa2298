using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Airplanes rented with coins for a number of missions. Created on first use and kept across scene
/// loads; rentals are held in memory only.
/// </summary>
public class AirplaneRental : MonoBehaviour
{
    private static AirplaneRental instance;

    public static AirplaneRental Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AirplaneRental");
                instance = go.AddComponent<AirplaneRental>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    private class RentedData
    {
        public int airplaneId;
        public int duration;
    }

    private readonly List<RentedData> rentals = new List<RentedData>();

    public bool IsAirplaneRented(Airplane airplane)
    {
        if (airplane == null)
        {
            return false;
        }
        for (int i = 0; i < rentals.Count; i++)
        {
            if (rentals[i].airplaneId == airplane.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rents a coin airplane for its rentalDuration missions if the player has its coinsPrice;
    /// false (nothing taken) otherwise.
    /// </summary>
    public bool TryRentAirplane(Airplane airplane)
    {
        if (airplane == null || !airplane.costCoins)
        {
            return false;
        }
        if (!WeldaNoIAP.Instance.HasEnoughCoin(airplane.coinsPrice))
        {
            return false;
        }
        WeldaNoIAP.Instance.TakeCoins(airplane.coinsPrice);
        RentedData data = new RentedData();
        data.airplaneId = airplane.id;
        data.duration = airplane.rentalDuration;
        rentals.Add(data);
        return true;
    }

    /// <summary>
    /// One mission flown with the airplane: its rental loses a mission and ends at zero.
    /// </summary>
    public void RentalTick(Airplane airplane)
    {
        if (airplane == null)
        {
            return;
        }
        for (int i = 0; i < rentals.Count; i++)
        {
            if (rentals[i].airplaneId == airplane.id)
            {
                rentals[i].duration--;
                if (rentals[i].duration <= 0)
                {
                    rentals.RemoveAt(i);
                }
                return;
            }
        }
    }
}
