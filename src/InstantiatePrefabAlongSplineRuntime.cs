/*
 * Spawns copies of a prefab at eased positions along a Bezier spline, each facing along the curve,
 * optionally scaled between two sizes. Awake defaults the parent to this object and can run the
 * spawn at once, clearing old children first if asked.
 */
using UnityEngine;

//instantiate prefabs along a spline in-game runtime (not editmode)
public class InstantiatePrefabAlongSplineRuntime : MonoBehaviour {
	public GameObject prefab;
	public Transform parent;
	public BezierSpline spline;
	public Easings.Functions easingFunc;
	public int totalInstance;
	public bool invertedSplineDir;
	public bool clearParentOnInstance;
	public bool instantiateWhenAwake;

	//scale part
	public bool changeScale;
	public Vector3 startScale;
	public Vector3 endScale;
	public Easings.Functions scaleEasingFunc;

	void Awake(){
		if(parent == null){
			parent = transform;
		}
		if (instantiateWhenAwake) {
			InstantiateAll ();
		}
	}
	public void InstantiateAll () {
		// A zero count returns here because it would otherwise divide by zero below.
		if(prefab == null || totalInstance == 0 || spline == null){
			return;
		}
		if(clearParentOnInstance){
			ClearParent();
		}

		float t = 0;
		// The bound is inclusive, so totalInstance + 1 copies cover both ends; e.g. 4 gives t = 0,
		// 0.25, 0.5, 0.75, 1 before easing.
		for(int i = 0; i <= totalInstance; i++){
			t = ((float)i) / ((float)totalInstance);
			t = invertedSplineDir ? 1f - t : t;
			t = Easings.Interpolate(t, easingFunc);

			GameObject go = GameObject.Instantiate(prefab);
			if (go == null) {
				continue;
			}

			Transform instance = go.transform;

			instance.position = spline.GetPoint(t);
			// Negated when inverted so each copy faces the direction of the reversed walk.
			instance.rotation = Quaternion.LookRotation(spline.GetDirection(t) * (invertedSplineDir ? -1f : 1f));
			if(parent != null){
				instance.parent = parent;
			}
			if(changeScale){
				if(invertedSplineDir){
					// The endpoints are swapped to offset the reversed t, so scale follows spawn
					// order rather than spline position.
					instance.localScale = Vector3.Lerp(endScale, startScale, Easings.Interpolate(t, scaleEasingFunc));
				}else{
					instance.localScale = Vector3.Lerp(startScale, endScale, Easings.Interpolate(t, scaleEasingFunc));
				}
			}
		}
	}

	void ClearParent(){
		if(parent == null){
			return;
		}

		int size = parent.childCount;
		// Goes backwards because DestroyImmediate removes each child at once, which would shift
		// later indices.
		for(int i = size - 1; i >= 0; i--){ //gets a whacking amount of children!
			GameObject go = parent.GetChild(i).gameObject;
			DestroyImmediate(go);
		}
	}
}
