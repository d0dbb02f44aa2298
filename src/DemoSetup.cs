/*
 * Prepares a demo run: it sets the player's airplane ID, fills the first five AirplaneCombat
 * missile slots with ammunition and draws a title label.
 */
using UnityEngine;

public class DemoSetup : MonoBehaviour {

	public Rect rctProp;
	public GUIStyle style;
	
	private Rect rct;

	// Use this for initialization
	void Awake () {
		Player.Instance.AirplaneID = 1;
	}
	
	
	void Start () {
		AirplaneCombat.Instance.missiles[0].amount = 20;
		AirplaneCombat.Instance.missiles[1].amount = 10;
		AirplaneCombat.Instance.missiles[2].amount = 10;
		AirplaneCombat.Instance.missiles[3].amount = 10;
		AirplaneCombat.Instance.missiles[4].amount = 10;
		
		// rctProp is converted once here, so OnGUI reuses the resulting rectangle every frame.
		rct = RectUtility.PropToRect(rctProp);
	}
	
	void Update () {
	}
	
	void OnGUI(){
		GUI.Label(rct, "WELDANO - DEMO", style);
	}
}
