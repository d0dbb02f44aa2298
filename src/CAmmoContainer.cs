/*
 * A serializable record of one ammo kind: stock, limits, price, cooldown and store data. Two
 * properties rate the stock against half and a quarter of maxAmount, and Clone builds a new
 * instance from a set of the fields.
 */
using UnityEngine;

[System.Serializable]
public class CAmmoContainer {

    public int id;
    public string aName;
    public string discription;
    public string discTag;
    public Transform prefab;
    public int amount;
    public int maxAmount;
    public int hitableAmount;
    public TargetType targetType;
    public AmmoType type;
    public int price;
    public float cooldown;

    public Texture2D storeTexture;

    public bool usesCamera;
    public bool isMulti;

    public bool IsAmmoEnough {
        get
        {
            // Float division handles odd limits: with maxAmount 7, an amount of 4 counts as enough
            // (4 >= 3.5) and 3 does not.
            return amount >= maxAmount / 2f;
        }
    }

    public bool IsAmmoExhausing {
        get
        {
            // True from a quarter up to just below half: with maxAmount 8, only amounts 2 and 3;
            // with maxAmount 0, never for non-negative amounts.
            return amount < maxAmount / 2f && amount >= maxAmount / 4f;
        }
    }

    /// <summary>
    /// Copies id, names, stock, limits, target and ammo type, price, store texture and usesCamera;
    /// discTag, prefab, cooldown and isMulti keep their defaults in the copy.
    /// </summary>
    public CAmmoContainer Clone()
    {
        return new CAmmoContainer()
        {
            id = id,
            aName = aName,
            discription = discription,
            amount = amount,
            maxAmount = maxAmount,
            hitableAmount = hitableAmount,
            targetType = targetType,
            type = type,
            price = price,
            storeTexture = storeTexture,
            usesCamera=usesCamera,
        };
    }
}
