using UnityEngine;

/// <summary>
/// Seek state: turns its object towards the target and flies it forward at <c>speed</c>.
/// ChangeTarget points it at another target (ChangeTarget.ToggleTarget switches a group of them).
/// </summary>
public class State_SeekTarget : MonoBehaviour {

	public Transform target;
	public float speed = 50f;
	/// <summary>How fast the heading turns towards the target (slerp factor per second).</summary>
	public float turnDamping = 2f;

	public void ChangeTarget(Transform newTarget) {
		target = newTarget;
	}

	void FixedUpdate() {
		if (target == null)
			return;

		Vector3 toTarget = target.position - transform.position;
		if (toTarget != Vector3.zero) {
			Quaternion look = Quaternion.LookRotation(toTarget);
			transform.rotation = Quaternion.Slerp(transform.rotation, look, turnDamping * Time.deltaTime);
		}
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
