using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The airplanes of the game, in hangar order (index), each with its carousel info and the missions
/// that unlock it; in a mission scene it also puts the player's chosen airplane in place.
/// </summary>
public class PlaneManager : MonoBehaviour
{
    private static PlaneManager instance;
    public static PlaneManager Instance
    {
        get { return instance; }
    }

    /// <summary>Airplane prefabs and the mission ids each needs completed, by index.</summary>
    public List<AirplaneContainer> airplanes = new List<AirplaneContainer>();

    /// <summary>Carousel info, index-aligned with airplanes.</summary>
    public AirplaneInfo[] airplanesInfos = new AirplaneInfo[0];

    /// <summary>In a mission scene, the chosen airplane is instantiated under this; may be empty.</summary>
    public Transform airplaneParent;

    private Airplane current;

    public List<AirplaneContainer> Airplanes
    {
        get { return airplanes; }
    }

    /// <summary>
    /// The player's airplane (Player.AirplaneID): the instance under airplaneParent, or the prefab's
    /// component when there is no parent.
    /// </summary>
    public Airplane Airplane
    {
        get
        {
            if (current == null)
            {
                Airplane prefab = GetAirplaneCompByID(Player.Instance.AirplaneID);
                if (prefab == null)
                {
                    Debug.LogError("No airplane with id " + Player.Instance.AirplaneID);
                    return null;
                }
                if (airplaneParent == null)
                {
                    current = prefab;
                }
                else
                {
                    GameObject go = Instantiate(prefab.gameObject) as GameObject;
                    go.transform.parent = airplaneParent;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    current = go.GetComponent<Airplane>();
                }
            }
            return current;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        if (airplaneParent != null)
        {
            // Puts the chosen airplane in place at the start of a mission scene.
            Airplane a = Airplane;
        }
    }

    /// <summary>The prefab's Airplane at that index, or null.</summary>
    public Airplane GetAirplaneCompByIndex(int index)
    {
        if (index < 0 || index >= airplanes.Count || airplanes[index] == null)
        {
            return null;
        }
        return airplanes[index].airplane;
    }

    /// <summary>The prefab's Airplane with that id, or null.</summary>
    public Airplane GetAirplaneCompByID(int id)
    {
        int index = CheckIDExists(id);
        return index < 0 ? null : GetAirplaneCompByIndex(index);
    }

    /// <summary>The id of the airplane at that index, or -1.</summary>
    public int GetID(int index)
    {
        Airplane a = GetAirplaneCompByIndex(index);
        return a == null ? -1 : a.id;
    }

    /// <summary>The index of the airplane with that id, or -1.</summary>
    public int CheckIDExists(int id)
    {
        for (int i = 0; i < airplanes.Count; i++)
        {
            if (airplanes[i] != null && airplanes[i].airplane != null && airplanes[i].airplane.id == id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>A new instance of the airplane at that index, or null.</summary>
    public Airplane InstantiateCompByIndex(int index)
    {
        return InstantiateComp(GetAirplaneCompByIndex(index));
    }

    /// <summary>A new instance of the airplane sold under that store id, or null.</summary>
    public Airplane InstantiateCompByStoreID(string storeID)
    {
        for (int i = 0; i < airplanes.Count; i++)
        {
            Airplane a = GetAirplaneCompByIndex(i);
            if (a != null && a.storeID == storeID)
            {
                return InstantiateComp(a);
            }
        }
        Debug.Log("No airplane with store id " + storeID);
        return null;
    }

    private Airplane InstantiateComp(Airplane prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Instantiate(prefab.gameObject) as GameObject;
        return go.GetComponent<Airplane>();
    }

    /// <summary>
    /// True when every mission that unlocks the airplane is completed (or it needs none).
    /// </summary>
    public bool CheckRequisites(int index)
    {
        if (index < 0 || index >= airplanes.Count || airplanes[index] == null)
        {
            return false;
        }
        int[] req = airplanes[index].requisites;
        if (req == null)
        {
            return true;
        }
        for (int i = 0; i < req.Length; i++)
        {
            if (!Player.Instance.IsMissionCompleted(req[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Like CheckRequisites, but an airplane that needs no mission does not count: true only when
    /// it has requisites and all are met (an airplane newly unlocked by play).
    /// </summary>
    public bool CheckRequisitesNoNull(int index)
    {
        if (index < 0 || index >= airplanes.Count || airplanes[index] == null)
        {
            return false;
        }
        int[] req = airplanes[index].requisites;
        if (req == null || req.Length == 0)
        {
            return false;
        }
        return CheckRequisites(index);
    }

    /// <summary>
    /// True when the chosen mission (Player.SelectedMission) accepts this airplane, or no mission is
    /// chosen.
    /// </summary>
    public bool CheckMissionsRequirement(int index)
    {
        Airplane a = GetAirplaneCompByIndex(index);
        if (a == null)
        {
            return false;
        }
        Mission m = Player.Instance.SelectedMission;
        if (m == null)
        {
            return true;
        }
        return m.CheckAirplanePassRequisites(a);
    }
}
