/*
 * Button handler that marks the current mission as completed through GameController.
 */
using UnityEngine;

public class FinishMissiondbg : MonoBehaviour {

	public GameObject btnObj;
	
	void Start () {
			
	}
	
	public void OnBtnAct(){
		GameController.Instance.MissionCompleted();
	}
}
