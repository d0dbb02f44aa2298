/*
 * Drives a ship that drifts a little each physics step and, unless ignoreAttack is set, runs two
 * coroutines. CheckDistance polls twice a second to start or stop the machine-gun Shoot loop and
 * its audio. ShootMissile launches pooled missiles from missileLauncher at intervals. The target
 * is the DefendTarget when attackTarget is set, else the Player, and Reactivate restarts both
 * coroutines by name.
 */
using UnityEngine;
using System.Collections;

public class ShipAI : EnemyAI {

    public Transform body;		//Body which must be rotated

    public GameObject missilePrefab;
    public Transform missileLauncher;
    public float missileInterval;

    public bool attackTarget;
    public bool ignoreAttack;

    public float missileDistance = 5000f;

    private bool shoot;
    private Vector3 targetDir;
    private float step;
    private Vector3 newDir;
    private Vector3 mgunRt;

    protected override void OnStart() {
        if (attackTarget) {
            target = GameObject.FindWithTag("DefendTarget");
        } else {
            target = GameObject.FindWithTag("Player");
        }

        damageReceiver = GetComponent<DamageReceiver>();
        // Hands the receiver a reference back to this AI.
        damageReceiver.EnemyAI = this;

        // With ignoreAttack set, the ship only drifts and never fires.
        if (ignoreAttack)
            return;

        StartCoroutine("CheckDistance");
        StartCoroutine("ShootMissile");
    }

    protected override void OnFixedUpdate() {
        // A fixed 0.01 units right and forward per step, not scaled by time: at the default 0.02 s
        // fixed step that is 0.5 units per second on each axis.
        transform.Translate(0.01f, 0f, 0.01f, Space.Self);
    }

    public override void Reactivate() {
        if (ignoreAttack)
            return;

        StartCoroutine("CheckDistance");
        StartCoroutine("ShootMissile");
    }

    IEnumerator CheckDistance() {
        Transform tgtTransf = target.transform;
        Transform transf = transform;

        AudioSource gunaudio = machinegun.GetComponent<AudioSource>();

        while (true) {
            yield return new WaitForSeconds(0.5f);

            if ((tgtTransf.position - transf.position).sqrMagnitude < shootDistance * shootDistance) {
                // Shoot is only restarted while the ship has hit points.
                if (!shoot && damageReceiver.HitPointsLeft > 0) {
                    StartCoroutine("Shoot");

                    if (gunaudio)
                        gunaudio.Play();
                }
            } else if (shoot) {
                // Clearing shoot ends the Shoot loop at its next iteration; the gun audio stops.
                shoot = false;
                // Puts the body back to its rest orientation once the target leaves range.
                body.localRotation = Quaternion.identity;

                if (gunaudio)
                    gunaudio.Stop();
            }

            // A destroyed ship stops firing guns and missiles, and the distance loop does not start
            // Shoot again.
            if (damageReceiver.HitPointsLeft <= 0) {
                StopCoroutine("Shoot");
                StopCoroutine("ShootMissile");

                if (gunaudio)
                    gunaudio.Stop();
            }
        }
    }

    IEnumerator Shoot() {
        shoot = true;
        Transform tgtTransf = target.transform;
        Transform transf = transform;

        while (shoot) {
            machinegun.LookAt(tgtTransf);

            mgunRt = machinegun.rotation.eulerAngles - transf.rotation.eulerAngles;
            // Fires only when the gun's yaw is within 60 degrees of the ship's; DeltaAngle wraps a
            // difference of 300 to -60, which does not fire.
            if (Mathf.Abs(Mathf.DeltaAngle(0f, mgunRt.y)) < 60f) {
                // Random pitch and yaw error of up to accuracy degrees, with no roll.
                Vector3 accuracyRnd = new Vector3(Random.Range(-accuracy, accuracy), Random.Range(-accuracy, accuracy), 0);
                Quaternion rot = Quaternion.identity;
                rot.eulerAngles = machinegun.eulerAngles + accuracyRnd;
                AmmoPool.Instance.PopEnemyBullet(machinegun.position, rot);
            }
            yield return new WaitForSeconds(shootInterval);
        }
    }

    IEnumerator ShootMissile() {
        // The random first wait offsets missile timing between ships.
        yield return new WaitForSeconds(Random.Range(0f, missileInterval));
        Transform targetTransf = target.transform;
        Transform transf = transform;
        while (true) {
            yield return new WaitForSeconds(missileInterval);
            // Missiles launch only within missileDistance, compared squared: 5000 becomes
            // 25,000,000.
            if ((targetTransf.position - transf.position).sqrMagnitude < missileDistance * missileDistance) {
                MissilePool.Instance.EnemyLaunch(MissilePool.Type.ENEMY_SIMPLE, missileLauncher, targetTransf, 0);

                // No incoming-missile warning is played while the ship attacks the DefendTarget.
                if (!attackTarget) {
                    PilotMessages.Instance.PlayMessage(PilotMessages.Message.INCOMING_MISSILE);
                }
            }
        }
    }

    public override void Destroyed() {
        
    }
}
