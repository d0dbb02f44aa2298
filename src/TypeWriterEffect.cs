using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a target text and an interval.
/// </summary>
public class TypeWriterEffect : MonoBehaviour
{
    public Text text;

    public float interval;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
