using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons an airplane carries: the default set (inspector) that each hangar slot clones, and
/// the ammo loaded at take-off (Player.Instance.ammo, which the mission adds to the airplane's and
/// writes back what is left of), which the hangar reads back afterwards. Kept across scene loads.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    private static WeaponManager instance;
    public static WeaponManager Instance
    {
        get { return instance; }
    }

    /// <summary>The default weapons, in slot order.</summary>
    public CAmmoContainer[] defaultWeapons = new CAmmoContainer[0];

    private static CAmmoContainer[] loadedAtTakeOff;

    /// <summary>
    /// A new copy of the default weapons.
    /// </summary>
    public static CAmmoContainer[] WeaponsClone
    {
        get
        {
            if (instance == null)
            {
                Debug.LogError("No WeaponManager in the scene");
                return new CAmmoContainer[0];
            }
            return Clone(instance.defaultWeapons);
        }
    }

    /// <summary>
    /// The ammo of the last take-off, as the mission left it; no ammo when nothing was loaded.
    /// </summary>
    public static CAmmoContainer[] Weapons
    {
        get
        {
            if (Player.Instance.ammo.Count == 0)
            {
                CAmmoContainer[] empty = WeaponsClone;
                for (int i = 0; i < empty.Length; i++)
                {
                    empty[i].amount = 0;
                }
                return empty;
            }
            return Player.Instance.ammo.ToArray();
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
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads a slot's weapons for the mission (copies, so the slot keeps its own until it reads
    /// them back).
    /// </summary>
    public void LoadAmmo(CAmmoContainer[] slotWeapons)
    {
        Player.Instance.ammo = new List<CAmmoContainer>(Clone(slotWeapons));
        loadedAtTakeOff = Clone(slotWeapons);
    }

    /// <summary>
    /// A mission restarted: the ammo goes back to what was loaded at take-off.
    /// </summary>
    public void Retry()
    {
        if (loadedAtTakeOff != null)
        {
            Player.Instance.ammo = new List<CAmmoContainer>(Clone(loadedAtTakeOff));
        }
    }

    private static CAmmoContainer[] Clone(CAmmoContainer[] source)
    {
        if (source == null)
        {
            return new CAmmoContainer[0];
        }
        CAmmoContainer[] copy = new CAmmoContainer[source.Length];
        for (int i = 0; i < source.Length; i++)
        {
            copy[i] = source[i].Clone();
        }
        return copy;
    }
}
