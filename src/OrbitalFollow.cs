/*
 * Places this transform on a sphere around a target, steered by the mouse axes. Heading and pitch
 * are kept in radians and brought into canonical ranges. They are then clamped to the pitch limits
 * and turned into an offset from the target. The update runs in FixedUpdate or Update as
 * useFixedUpdate selects and can end by facing the target. Start converts the degree settings, so
 * it must run before the first update.
 */
using UnityEngine;

public class OrbitalFollow : MonoBehaviour
{
	public Transform target;
	public bool useFixedUpdate = true;
	public bool lookAtTarget;
	public float speed;
	public float distance;
	public float startHeading;
	public float startPitch;
	public float minPitch = -90;
	public float maxPitch = 90;
	
	private float heading;
	private float pitch;
	private float _minPitch;
	private float _maxPitch;

 
	private const float TWOPI = 2.0f * Mathf.PI;
	private const float PIOVERTWO = Mathf.PI/2.0f;
 
	private Transform transf;
	
	//--------------------------------------------------------------------------
	private void Start()
	{
		transf = transform;
		_minPitch = Mathf.Deg2Rad * minPitch;
		_maxPitch = Mathf.Deg2Rad * maxPitch;
		heading = Mathf.Deg2Rad * startHeading;
		pitch = Mathf.Deg2Rad * startPitch;
	}
 
	//--------------------------------------------------------------------------
	private void Update() 
	{	
		if(!useFixedUpdate) UpdateFunc();
	}
	
	//--------------------------------------------------------------------------
	private void FixedUpdate() 
	{	
		if(useFixedUpdate) UpdateFunc();
	}
	
	//--------------------------------------------------------------------------
	private void UpdateFunc()
	{
		if(target == null) return;

		// Axis values are added as radians times speed, with no frame-time factor.
		heading = heading + Input.GetAxis("Mouse X") * speed;
		pitch = pitch + Input.GetAxis("Mouse Y") * speed;
		
		ConvertToCanonicalForm();
		// Clamping after canonicalisation compares the limits against a pitch already folded into
		// -pi/2..pi/2.
		ClampToConstraints();
		SetPosition();
		
		if(lookAtTarget) transf.LookAt(target);
	}
	
	//--------------------------------------------------------------------------
	private void ConvertToCanonicalForm()
	{
		// Ensure that distance is positive -- otherwise, flip everything by 180 degrees
      	if(distance == 0)
     	    heading = pitch = 0;
		else 
      	{
            // Mirroring keeps the same point: with distance flipped, heading plus pi and negated
            // pitch give back identical x, y and z in GetCartesianPosition.
            if(distance < 0)
            {
               distance = -distance;
               heading = heading + Mathf.PI;
               pitch = -pitch;
            }
           
            // Adjust magnitude of pitch into positive range
            if(Mathf.Abs(pitch) > PIOVERTWO) 
            {
                pitch += PIOVERTWO; // Function is pi-phase shift of a sinusoid => need to add pi/2 first, since x - 2*pi*floor((x+pi)/(2*pi))
                pitch -= (Mathf.Floor(pitch / TWOPI) * TWOPI);
                // Example: a pitch of 2.0 shifts to 3.571, which is below 2pi but above pi.
                // Heading then gains pi and pitch becomes 4.712 - 3.571 = 1.141, which is pi -
                // 2.0.
                if(pitch > Mathf.PI) 
                {
                    heading += Mathf.PI;
                    pitch = 3.0f * Mathf.PI / 2.0f - pitch;
                }
                else 
                   pitch -= PIOVERTWO;
            }	
			
            // Consolidate heading at east or west pole
            if(Mathf.Abs(pitch) >= PIOVERTWO * 0.9999f) 
                heading = 0;
            else
            {
               // Adjust magnitude of heading into positive range
               if(Mathf.Abs(heading) > Mathf.PI) 
               {
                  // Wraps heading into -pi..pi by shifting, flooring and shifting back: 4.0
                  // becomes 4.0 - 2pi = -2.283.
                  heading += Mathf.PI;
                  heading -= (Mathf.Floor(heading / TWOPI) * TWOPI);
                  heading -= Mathf.PI;
               }
            }
        }
	}
	
	//--------------------------------------------------------------------------
	public void SetPosition()
	{
		// The offset is in world axes, not in the target's local frame.
		transf.position = target.position + GetCartesianPosition(); 
	}
	
	//--------------------------------------------------------------------------
	public Vector3 GetCartesianPosition()
	{
		// Calculate horizontal cartesian coordinate
		float vx = distance * Mathf.Cos(pitch) * Mathf.Sin(heading);
		
		// Calculate vertical cartesian coordinate
		float   vy = -distance * Mathf.Sin(pitch);
					
		// Calculate depth cartesian coordinate
		float   vz = distance * Mathf.Cos(pitch) * Mathf.Cos(heading);
		
		// A heading and pitch of 0 give (0, 0, distance). Positive pitch moves the point below the
		// target.
		return new Vector3(vx, vy, vz);
	}
	
	//--------------------------------------------------------------------------
	public void ClampToConstraints()
	{
		// Constrain the polar angles
		if(pitch > _maxPitch) 
			pitch = _maxPitch;
	    else if(pitch < _minPitch)
			pitch = _minPitch;
	}
}
