using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles the texts between two colours.
/// </summary>
public class TextColorLerp : MonoBehaviour
{
    /// <summary>
    /// Multiplies current time
    /// </summary>
    public float speed;
    float currTime;
    public Color color1;
    public Color color2;

    public Text[] texts;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Maps the sine to 0..1; real time keeps it running while timeScale is 0, and one full
        // cycle takes 2π / speed seconds.
        currTime = 0.5f + 0.5f * Mathf.Sin(speed * Time.realtimeSinceStartup);
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = Color.Lerp(color1, color2, currTime);
        }
    }
}
