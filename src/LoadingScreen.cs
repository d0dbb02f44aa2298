/*
 * Loading overlay that is created lazily and persists across scenes. The first Instance access
 * loads the LoadingCanvas resource, hides it and keeps it across scene loads. Each public Load
 * method enables the parts it needs, activates the object and starts a coroutine that shows the
 * overlay, loads the scene and hides it again. Some variants nearly freeze time while loading.
 * Waits are counted in frames derived from targetFps, not in seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingScreen : MonoBehaviour {
	private static LoadingScreen instance;

	public ShowHideUIElement showHideUI;
	public Image panelImg;
	public Image loadingIconImg;
	public Text loadingTxt;

	public float showTime = 1f;
	public float lockTime = 1.5f;
	public float targetFps = 60f;

	public static LoadingScreen Instance {
		get {
			if (instance == null) {
				GameObject loadingInstance = Instantiate (Resources.Load("LoadingCanvas") as GameObject);
				instance = loadingInstance.GetComponent<LoadingScreen>();
				instance.Setup ();
				// Keeps the overlay alive through the very scene loads it drives.
				DontDestroyOnLoad (loadingInstance);
			}
			return instance;
		}
	}

	void Awake () {
	}

	public void Setup(){
		Hide ();
	}

	public void Hide () {
		gameObject.SetActive (false);
	}

	void DefaultConfig(){
		panelImg.enabled = true;
		loadingIconImg.enabled = true;
		loadingTxt.enabled = true;
		gameObject.SetActive (true);
	}

	public void LoadScene(string sceneName){
		DefaultConfig ();
		// The coroutine is started by its name string, so renaming the IEnumerator methods breaks
		// these calls without a compile error.
		StartCoroutine ("LoadAsync", sceneName);
	}

	public void LoadSceneLockTime(string sceneName){
		DefaultConfig ();
		StartCoroutine ("LoadAsyncLockTime", sceneName);
	}

	//WARNING: This does not lock more than time scale is 0!
	public void LoadGameplayScene(string sceneName){
		DefaultConfig ();
		panelImg.enabled = false;
		loadingTxt.enabled = false;
		StartCoroutine ("LoadGameplaySceneAsync", sceneName);
	}

	public void LoadSceneInstantShow(string sceneName){
		DefaultConfig ();
		loadingTxt.enabled = false;
		StartCoroutine ("LoadInstantShow", sceneName);
	}

	IEnumerator WaitForFrames(float seconds){
		// The count is truncated; e.g. targetFps 60 and lockTime 1.5 gives 90 frames, and 0.2 s
		// gives 12.
		int frames = (int)(targetFps * seconds);
		for(int i = 0; i < frames; ++i){
			yield return 0;
		}
	}

	IEnumerator LoadAsync (string sceneName){
		showHideUI.Show ();
		yield return WaitForFrames (showTime);
		yield return SceneManager.LoadSceneAsync(sceneName);
		showHideUI.Hide ();
	}

	IEnumerator LoadAsyncLockTime (string sceneName){
		showHideUI.Show ();
		yield return WaitForFrames (showTime);
		// Time is slowed to near zero rather than stopped, and the waits count frames, so they
		// still end.
		Time.timeScale = 0.00001f;
		yield return SceneManager.LoadSceneAsync(sceneName);
		yield return WaitForFrames (lockTime);
		showHideUI.Hide ();
		Time.timeScale = 1f;
	}

	IEnumerator LoadGameplaySceneAsync (string sceneName){
		yield return SceneManager.LoadSceneAsync(sceneName);
		// Time is slowed only after the load completes, so the new scene starts almost frozen
		// while the panel covers it.
		Time.timeScale = 0.00001f;
		panelImg.enabled = true;
		yield return WaitForFrames (lockTime);
		showHideUI.Hide ();
		Time.timeScale = 1f;
	}

	IEnumerator LoadInstantShow (string sceneName){
		showHideUI.Show ();
		yield return WaitForFrames (showTime);
		// This load is synchronous; the overlay survives it because it was marked
		// DontDestroyOnLoad.
		SceneManager.LoadScene(sceneName);
		yield return WaitForFrames (0.2f);
		Hide ();
	}
}
