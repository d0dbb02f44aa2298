/*
 * Counts mission-based rentals in a persistent singleton that is created on first access. The list
 * lives only in memory. TryRentAirplane charges coins through WeldaNoIAP and records the mission's
 * rentalDuration; each RentalTick or MissionCompleted call for that mission counts it down and
 * removes it at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionRental : MonoBehaviour {
    private static MissionRental instance;
    
    /// <summary>
    /// Setup runs right after creation, so rentals is never null for callers.
    /// </summary>
    public static MissionRental Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("MissionRental");
                instance = go.AddComponent<MissionRental>();
                DontDestroyOnLoad(go);
                instance.Setup();
            }
            return instance;
        }
    }

    [System.Serializable]
    private class RentedData
    {
        public int rentalId;
        public int duration;
    }

    private List<RentedData> rentals;
    protected void Setup()
    {
        rentals = new List<RentedData>();
    }

    public bool IsMissionRented(Mission mission)
    {
        for (int i = 0; i < rentals.Count; i++)
        {
            if (mission.missionID == rentals[i].rentalId) return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false without charging when the mission costs no coins or the balance is short.
    /// Renting a mission already in the list adds a second entry.
    /// </summary>
    public bool TryRentAirplane(Mission mission)
    {
        if(!mission.costCoins) return false;        
        if (!WeldaNoIAP.Instance.HasEnoughCoin(mission.coinsPrice)) return false;
        
        WeldaNoIAP.Instance.TakeCoins(mission.coinsPrice);
        Rented(mission);
        return true;
    }

    protected void Rented(Mission mission)
    {
        RentedData data = new RentedData();
        data.rentalId = mission.missionID;
        data.duration = mission.rentalDuration;
        rentals.Add(data);
    }

    /// <summary>
    /// Matching entries are decremented until one reaches zero or below; it is removed and the loop
    /// stops, so RemoveAt's index shift is never stepped over. E.g. a duration of 3 is removed on
    /// the third tick, and a duration of 0 on the first.
    /// </summary>
    public void RentalTick(Mission mission)
    {
        if (mission == null) return;
        for (int i = 0; i < rentals.Count; i++)
        {
            if (mission.missionID == rentals[i].rentalId)
            {
                rentals[i].duration--;
                if (rentals[i].duration <= 0)
                {
                    rentals.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void MissionCompleted(Mission mission)
    {
        RentalTick(mission);
    }
}
