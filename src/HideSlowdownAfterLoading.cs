using UnityEngine;
using System.Collections;

/*
	put it on some persistent object in scene.
	Not doing the script since doing it on GameManager is the wrong idea because
	camera start
*/
public class HideSlowdownAfterLoading : MonoBehaviour {
	public int waitFrames = 0;
	// Use this for initialization
	IEnumerator Start () {
		if(FadeInOut.Instance){
			FadeInOut.Instance.Lockblack();
		}
		// Near-zero rather than zero so frames keep advancing while gameplay is effectively frozen
		// behind the black screen.
		Time.timeScale = 0.00001f; //yes, at start
		// A positive waitFrames overrides the shared StateKeeper frame count; zero or negative
		// falls back to it.
		int wait = waitFrames > 0 ? waitFrames : StateKeeper.Instance.waitFramesToUnscale;
		for(int i = 0; i < wait; i++){
			yield return 0;
		}
		Time.timeScale = 1f;
		if(FadeInOut.Instance){
			FadeInOut.Instance.fadeIn();
		}
	}
}
