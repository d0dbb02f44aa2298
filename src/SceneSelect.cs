/*
 * Draws a vertical column of immediate-mode GUI buttons, one per entry in levelNames, each loading
 * the scene of that name when clicked.
 */
using UnityEngine;

public class SceneSelect : MonoBehaviour {

	public string[] levelNames;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		GUILayout.BeginVertical();
		for(int n=0; n<levelNames.Length; n++ ){
			if( GUILayout.Button(levelNames[n]) ){
				Application.LoadLevel( levelNames[n] );
			}
		}
		GUILayout.EndVertical();
	}
}
