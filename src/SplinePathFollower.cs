/*
 * Moves a transform along a BezierSpline over duration seconds, using a progress value from 0 to 1
 * that Update advances each frame. The Begin overloads set duration, spline, target and direction,
 * then reset progress and enable the component, which otherwise stays disabled. Each position
 * update sends the spline parameter through onNorm and can turn the target to face along the
 * curve. It can also report a slightly later direction through onDir. In Once mode it stops at the
 * end and fires onFinished.
 */
using UnityEngine;
using UnityEngine.Events;

public class SplinePathFollower : MonoBehaviour {
	
	public BezierSpline spline;
	public float duration;
	
	public bool lookForward;
	public bool beginAtStart;
	
	public bool sendDirEvent;
	public float dirPrediction = 0.05f;

	public SplineWalkerMode mode;
	
	private float progress;
	bool goingForward = true;
	private bool inverted;
	
	private Transform _transf;
	
	public Vec3Event onDir;
	public FloatEvent onNorm;
	public UnityEvent onFinished;

	void Start () {
		_transf = transform;
		// Stays disabled, so Update does nothing until a Begin call.
		enabled = false;
		if(beginAtStart){
			Begin(duration);
		}
	}
	
	public void Begin(){
		progress = 0;
		enabled = true;
		SetNormPosition();
	}
	
	public void Begin(float duration){
		this.duration = duration;
		Begin();
	}

	public void Begin(float duration, BezierSpline spline){
		this.spline = spline;
		Begin(duration);
	}

	public void Begin(float duration, BezierSpline spline, Transform target){
		_transf = target;
		Begin(duration, spline);
	}

	public void Begin(float duration, BezierSpline spline, Transform target, bool inverted){
		this.inverted =  inverted;
		Begin(duration, spline, target);
	}

	void Finished(){
		enabled = false;
		onFinished.Invoke();
	}


	void Update () {
		if (goingForward) {
			progress += Time.deltaTime / duration;

			if (progress > 1f) {
				if(mode == SplineWalkerMode.Once){
					progress = 1f;
					SetNormPosition();
					Finished();
					return;

				}else if (mode == SplineWalkerMode.Loop) {
					// Loop keeps the overshoot, so 1.1 becomes 0.1.
					progress -= 1f;
				}
				else {
					// Ping-pong reflects the overshoot: 1.1 becomes 0.9 and the walker turns back.
					progress = 2f - progress;
					goingForward = false;
				}
			}
		}
		else {
			progress -= Time.deltaTime / duration;
			if (progress < 0f) {
				progress = -progress;
				goingForward = true;
			}
		}

		SetNormPosition();
	}
	
	void SetNormPosition(){
		float position = progress;
		float mult = 1f;
		if (inverted) {
			// Inverted runs the curve from its end: progress 0.2 reads point 0.8, and directions
			// are negated to match.
			position = 1f - position;
			mult *= -1;
		}
		
		Vector3 p = spline.GetPoint(position);
		_transf.localPosition = p;
		onNorm.Invoke(position);
		if (lookForward) {
			Vector3 dir =  mult * spline.GetDirection(position);
			if(sendDirEvent){
				// Samples dirPrediction ahead in the travel direction: at 0.5 with the default
				// 0.05 it reads 0.55 forward or 0.45 when inverted.
				onDir.Invoke(mult * spline.GetDirection(position + mult * dirPrediction));
			}
			_transf.LookAt(p + dir);
		}
	}
}
