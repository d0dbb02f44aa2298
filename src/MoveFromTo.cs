/*
 * Tweens a GameObject between two positions, world or local, over a set time with an easing
 * function. The static Move adds the component when needed. Setup stores the endpoints and, the
 * first time, creates a NormProgressTime whose change and end events drive setNormPos. Move then
 * starts that progress, so Setup must have run before Move is called.
 */
using UnityEngine;

public class MoveFromTo : MonoBehaviour {

	public Vector3 from;
	public Vector3 to;
	public float time;
	public Easings.Functions easing;

	bool removeOnEnd = false;
	public bool local;


	
	public Transform _moveTransf;

    NormProgressTime _normProgress;


    public static void Move(GameObject obj, Vector3 from, Vector3 to, float time, bool localPosition, Easings.Functions easingFunc){
		MoveFromTo move = obj.GetComponent<MoveFromTo> ();
		if (move == null) {
			move = obj.AddComponent<MoveFromTo> ();
			if (move == null) {
				Debug.LogError ("Error during creating MoveFromTo");
				return;
			}
		}

		move.Setup (from, to, time,localPosition, easingFunc);
		move.Move ();

	}

	public void Setup(Vector3 from, Vector3 to, float time, bool localPosition, Easings.Functions easingFunc)
	{
		this.from = from;
		this.to = to;
		this.time = time;
		this.easing = easingFunc;

        this.local = localPosition;
        _moveTransf = gameObject.transform;

        // Listeners are attached once per component. Later Setup calls only update the duration,
        // so repeated moves do not stack handlers.
        if (_normProgress == null)
        {
            _normProgress = gameObject.AddComponent<NormProgressTime>();

            _normProgress.SetupEvents();

            _normProgress.onChanged.AddListener(setNormPos);
            _normProgress.onReachedOne.AddListener(ReachedEnd);
        }

        _normProgress.time = time;
    }

	/// <summary>
	/// Eases t first, then interpolates. For example, t = 0.5 places the object at the midpoint
	/// only when the eased value is also 0.5.
	/// </summary>
	public void setNormPos(float t)
	{
		if (local) {
			_moveTransf.localPosition = Vector3.Lerp (from, to, Easings.Interpolate (t, easing));
		} else {
			_moveTransf.position = Vector3.Lerp(from,to, Easings.Interpolate(t,easing));
		}
	}

	public void setNormPosOverTime(float t)
	{
	}

	/// <summary>
	/// Forces one last update at progress 1 when the end is reached.
	/// </summary>
	public void ReachedEnd()
	{
		setNormPos (1);
	}

	public void Move(){
        _normProgress.Begin(false);
    }
}
