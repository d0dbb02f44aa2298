/*
 * Shows the distance between two transforms as a GUI label, also in the editor through
 * ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugDistance : MonoBehaviour {

	public Transform transf1;
	public Transform transf2;
	
	private float dist;
	
	void OnGUI(){
		dist = Vector3.Distance(transf1.position, transf2.position);
		
		GUILayout.Label(""+dist);
	}
}
