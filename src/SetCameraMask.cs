using UnityEngine;

//vanilla cameras have limited mask support, this allows a quick and dirty way to solve maybe?
public class SetCameraMask : MonoBehaviour {
	public Camera cam;
	public LayerMask layerMask;
	private LayerMask camStartLayer;

	void Awake(){
		if(cam == null){
			return;
		}
		// Stores the inspector culling mask so SetCamStartMask can restore it later.
		camStartLayer.value = cam.cullingMask;
	}

	public void SetMask(){
		if(cam == null){
			return;
		}
		// Replaces the whole mask; it is not combined with the current one.
		cam.cullingMask = layerMask.value;
	}

	public void SetCamStartMask(){
		if(cam == null){
			return;
		}
		cam.cullingMask = camStartLayer.value;
	}
}
