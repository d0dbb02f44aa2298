using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Discount tag that StoreItem puts on a store button: it sits at its inspector place on the
/// button and shows the percentage off.
/// </summary>
public class BlackFridayTag : MonoBehaviour
{
    public Text percentageTxt;

    /// <summary>Where the tag sits on its button, in the button's space.</summary>
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;

    /// <summary>
    /// Places the tag on the button it was just parented to.
    /// </summary>
    public void SetTransform()
    {
        transform.localPosition = localPosition;
        transform.localRotation = Quaternion.identity;
        transform.localScale = localScale;
    }

    /// <summary>
    /// Shows e.g. "-30%".
    /// </summary>
    public void SetPercentage(int percentage)
    {
        if (percentageTxt != null)
        {
            percentageTxt.text = "-" + percentage + "%";
        }
    }
}
