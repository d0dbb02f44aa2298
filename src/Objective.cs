using UnityEngine;

public class Objective : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Completed and Failed are empty receivers, so calls to them have no effect.
	/// </summary>
	public void Completed(){
	}
	
	public void Failed(){
	}


}
