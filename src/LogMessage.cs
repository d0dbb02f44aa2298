/*
 * Exposes Debug.Log and Debug.LogError as component methods, with an optional preset message.
 */
using UnityEngine;

public class LogMessage : MonoBehaviour {
	public string message;
	public void Log(){
		Log (message);
	}
	public void Log(string message){
		Debug.Log (message);
	}
	public void LogError(string message){
		Debug.LogError (message);
	}
}
