using UnityEngine;
using UnityEngine.UI;

//Consider NormProgressTime instead for static images, which would avoid float inaccuracies
public class ProgressBar : MonoBehaviour {
	public Image imgBar;

	protected AsyncOperation asyncop;
	protected bool began = false;
	// Update is called once per frame
	void Update () {
		// Nothing updates until Begin supplies an operation.
		if(asyncop == null || !began)
			return;
		// AsyncOperation.progress tops out at 0.9 while a scene is waiting to activate, so the bar
		// may not fill completely before the switch.
		imgBar.fillAmount = asyncop.progress;
	}

	public void Begin(AsyncOperation asyncop){
		this.asyncop = asyncop;
		began = true;
	}
}
