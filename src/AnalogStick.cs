using UnityEngine;

/// <summary>
/// Holds inspector fields only; its methods do nothing.
/// </summary>
public class AnalogStick : MonoBehaviour {

    public Texture baseBG;
    public Texture thumb;

    public Rect area;
    public Rect thumPos;

    // Use this for initialization
    void Start () 
    {
    }
	
    // Update is called once per frame
    void Update () 
    {
    }

    void OnGUI()
    {
    }
}
