/*
 * Writes the distance between two transforms into a UI Text every updateInterval seconds, using
 * number formatting and a " m" suffix.
 */
using UnityEngine;

using UnityEngine.UI;

public class DistanceText : MonoBehaviour {

	public Text txt;
	public Transform from;
	public Transform to;
	
	public float updateInterval = 0.2f;
	
	void Start () {
		// Repeating updates are only scheduled if both ends are set at Start; assigning them later
		// through Setup does not start them.
		if(from == null || to == null) return;
		InvokeRepeating("UpdateDistance", 0.1f, updateInterval);
	}
	
	public void Setup(Transform from, Transform to){
		this.from = from;
		this.to = to;
	}
	
	void UpdateDistance(){
		if(from == null || to == null) return;
		txt.text = Vector3.Distance(from.position, to.position).ToString("N") + " m";
	}
}
