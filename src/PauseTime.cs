/*
 * Forwards Pause/Unpause to NormProgressTime.Begin(true/false); SetTimeScale sets Time.timeScale
 * directly.
 */
using UnityEngine;

public class PauseTime : MonoBehaviour {

	public NormProgressTime progress;
	public void Pause(){
		progress.Begin (true);
	}
	public void Unpause(){
		progress.Begin (false);
	}

	public void SetTimeScale(float t){
		Time.timeScale = t;
	}
}
