using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
//Just scene navigation, mostly used for returning the scene and starting stuff from 0 rather than just recreating everything
public class SceneNavigation : MonoBehaviour {
	public string[] sceneNames;
	public bool runAsync = false;

	public void GoToScene(int index){
		// Out-of-range indices are ignored rather than throwing.
		if(index < 0 || index >= sceneNames.Length){
			return;
		}
		GoToScene (sceneNames[index]);
	}

	public void GoToTitle(){
		LoadingScreen.Instance.LoadSceneLockTime (StateKeeper.Instance.TitleScreenName);
	}

	public void GoToScene(string scenename){
		if(runAsync){
			SceneManager.LoadSceneAsync(scenename);
		}else{
			SceneManager.LoadScene(scenename);
		}
	}

	IEnumerator LoadingTitle(){
		// Kept alive across the load so the coroutine can finish in the new scene, then destroyed.
		DontDestroyOnLoad (gameObject);
		yield return SceneManager.LoadSceneAsync(StateKeeper.Instance.TitleScreenName);
		// Waits, frame by frame, for TitleScreen to set its Instance after the scene has loaded.
		while(TitleScreen.Instance == false){
			yield return 0;
		}
		TitleScreen.Instance.Show ();
		Destroy (gameObject);
	}
}
