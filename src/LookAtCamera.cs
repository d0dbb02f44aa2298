using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	
	// Update is called once per frame
	void LateUpdate () {
        // Camera.main is looked up every frame and skipped when missing, so camera swaps and
        // scenes without a main camera are handled.
        Camera cam = Camera.main;
        if (cam)
        {
            transform.LookAt(cam.transform);
        }
	}
}
