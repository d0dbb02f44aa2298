/*
 * Flies an enemy jet straight at its target, aiming the gun at a lead point and firing a homing
 * missile whenever the launch delay has run out and the target is within missileAimDistance. When
 * the jet is closer than minDistance it switches to turn mode. A temporary chasePoint is swung in
 * 5-degree steps around a banked circle, and the jet keeps looking at it until 330 degrees are
 * covered; then attack mode resumes. A forward raycast sets moveup, which Update applies as a
 * climb every frame.
 */
using UnityEngine;

/// <summary>
/// Simple script that allows for a spawned AI jet to perform attacks and create a more dynamic play style.
/// </summary>
public class AircraftAI : EnemyAI {
    public float minDistance; //Prevents AI from firing missiles at a too close distance. Else it might collide with player's aircraft.
    public float missileAimDistance = 10000f; //Distance required to fire missiles
    public float missileLaunchDelay = 5f; //Delay between each missile shot.
    /// <summary>
    /// Offset of the turn circle's center from the jet, measured sideways in the banked frame of
    /// the chase point.
    /// </summary>
    public float turnRadius;
    public Transform missilePrefab;
    public bool attackTarget;
    public LayerMask frontCollisionMask;

    private Vector3 turnCenter;
    /// <summary>
    /// Either +1 or -1, picked at random for each turn; it sets the bank side, the center side and
    /// the rotation direction together.
    /// </summary>
    private int turnSign;
    /// <summary>
    /// Degrees the chase point has been swung in the current turn; it reaches 330 after 66 steps of
    /// 5.
    /// </summary>
    private float turnMade;
    private bool isTurn;
    private float delay;
    private bool moveup;

    private Vector3 upAxis = Vector3.up;



    protected override void OnStart() {
        base.OnStart();

        if (attackTarget) {
            target = GameObject.FindWithTag("DefendTarget");
        }

        // Starting with a full delay means no missile fires in the first missileLaunchDelay
        // seconds.
        delay = missileLaunchDelay;
    }

    void Update() {
        if (moveup) {
            // moveup is set in OnFixedUpdate but applied here each frame, climbing at velo units
            // per second along local up.
            transform.Translate(Vector3.up * Time.deltaTime * velo);
        }
    }

    protected override void OnFixedUpdate() {
        if (damageReceiver.HitPointsLeft > 0) {
            transform.Translate(Vector3.forward * Time.deltaTime * velo);
        }

        // Does the ray intersect any object of the front collision mask
        Vector3 fwd = transform.TransformDirection(Vector3.forward);
        // A hit within 25 units ahead on frontCollisionMask makes the jet climb until the ray is
        // clear again.
        if (Physics.Raycast(transform.position, fwd, 25, frontCollisionMask)) {
            moveup = true;
        } else
            moveup = false;

        if (!target)
            return;

        // The launch delay only counts down while a target exists.
        if (delay > 0) {
            delay -= Time.deltaTime;
        }

        float distance = Vector3.Distance(transform.position, target.transform.position);

        if (!isTurn && distance >= minDistance) {

            // Lead distance scales with the player's rigidbody speed and the range: at speed 200
            // and 3000 units away, the gun aims 200 * 3000 / 1200 = 500 units ahead along the
            // target's forward.
            float time = MoverController.Instance.GetComponent<Rigidbody>().velocity.magnitude * Vector3.Distance(transform.position, target.transform.position) / 1200;
            Vector3 targetEstimatedPos = target.transform.position + target.transform.forward * time;
            machinegun.LookAt(targetEstimatedPos);
            transform.LookAt(target.transform);

            if (delay <= 0 && distance <= missileAimDistance) {
                Transform m = (Transform)Instantiate(missilePrefab, transform.position - transform.up, transform.rotation);
                MissileController mCtrl = m.GetComponent<MissileControllerAI>();
                mCtrl.Owner = gameObject;
                mCtrl.Starter(target.transform, velo);
                delay = missileLaunchDelay;
                PilotMessages.Instance.PlayMessage(PilotMessages.Message.INCOMING_MISSILE); //Tells player to prepare to evade incoming missile!!!
            }
        } else {
            if (!chasePoint) {
                isTurn = true;
                chasePoint = new GameObject("chasePoint_" + gameObject.name);
                chasePoint.transform.position = transform.position;
                chasePoint.transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
                // Bank angle of the turn plane, 30 to 85 degrees; Mathf.Sign turns the random
                // -1..1 value into +1 or -1, with zero giving +1.
                float crioca = Random.Range(30f, 85f);
                turnSign = (int)Mathf.Sign(Random.Range(-1f, 1f));
                chasePoint.transform.eulerAngles = new Vector3(0, chasePoint.transform.eulerAngles.y, turnSign * crioca);
                // Moving sideways in the rolled frame puts the center turnRadius away, tilted with
                // the bank; the point is then put back on the jet so the swing starts from its
                // position.
                chasePoint.transform.Translate(Vector3.right * turnSign * turnRadius);
                upAxis = chasePoint.transform.up;
                turnCenter = chasePoint.transform.position;
                chasePoint.transform.position = transform.position;
                turnMade = 0f;
            }

            // The point only advances while the jet is within 50 units of it, so it does not run
            // far ahead of the jet.
            if (Vector3.Distance(transform.position, chasePoint.transform.position) <= 50) {
                chasePoint.transform.RotateAround(turnCenter, upAxis, 5 * turnSign);
                turnMade += 5f;
            }

            transform.LookAt(chasePoint.transform);

            // Past 330 degrees the point is removed and isTurn cleared; the next step attacks
            // again or, if still inside minDistance, starts a fresh random turn.
            if (turnMade >= 330f) {
                Destroy(chasePoint);
                chasePoint = null;
                isTurn = false;
            }
        }
    }
}
