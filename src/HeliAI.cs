/*
 * Turns a helicopter's body toward the object tagged enemyAimTgt and fires its machine gun while
 * that object is in range. CheckDistance polls twice a second and starts or stops the Shoot
 * coroutine by name. Shoot sets the shoot flag, which OnFixedUpdate reads to choose between facing
 * the target and easing back to identity rotation. Reactivate restarts the polling.
 */
using UnityEngine;
using System.Collections;

public class HeliAI : EnemyAI {
    public Transform body;		//Body which must be rotated

    private PathFollower pathF;
    private bool shoot;
    private Vector3 targetDir;
    private float step;
    private Vector3 newDir;
    private Vector3 mgunRt;

    protected override void OnStart() {
        target = GameObject.FindWithTag("enemyAimTgt");
        damageReceiver = GetComponent<DamageReceiver>();
        pathF = GetComponent<PathFollower>();

        StartCoroutine("CheckDistance");
    }

    protected override void OnFixedUpdate() {
        // Lerp fraction per step: rotationSpeed 2 at a 0.02 s fixed step closes 4% of the
        // remaining angle each step.
        step = rotationSpeed * Time.deltaTime;

        if (shoot) {
            targetDir = target.transform.position - body.position;
            body.rotation = Quaternion.Lerp(body.rotation, Quaternion.LookRotation(targetDir), step);
        } else {
            body.rotation = Quaternion.Lerp(body.rotation, Quaternion.identity, step);
        }
    }

    public override void Reactivate() {
        StartCoroutine("CheckDistance");
    }

    IEnumerator CheckDistance() {
        Transform tgtTransf = target.transform;
        Transform transf = transform;

        AudioSource gunaudio = machinegun.GetComponent<AudioSource>();

        while (true) {
            yield return new WaitForSeconds(0.5f);

            // Squared distances are compared, so no square root is taken; shootDistance 500
            // becomes 250000.
            if ((tgtTransf.position - transf.position).sqrMagnitude < shootDistance * shootDistance) {
                if (!shoot) {
                    // Started by name so that StopCoroutine("Shoot") can end it.
                    StartCoroutine("Shoot");

                    if (gunaudio)
                        gunaudio.Play();
                }
            } else if (shoot) {
                shoot = false;

                StopCoroutine("Shoot");

                if (gunaudio)
                    gunaudio.Stop();
            }

            // Once hit points run out, the gun coroutine and its audio are stopped at each poll.
            if (damageReceiver.HitPointsLeft <= 0) {
                StopCoroutine("Shoot");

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

            // A shot fires only when the gun is within 60 degrees of the helicopter's own yaw.
            mgunRt = machinegun.rotation.eulerAngles - transf.rotation.eulerAngles;
            // DeltaAngle wraps the yaw difference into -180..180: gun yaw 350 and helicopter yaw
            // 10 give 340, which wraps to -20 and fires.
            if (Mathf.Abs(Mathf.DeltaAngle(0f, mgunRt.y)) < 60f) {
                // Random pitch and yaw error of up to accuracy degrees each, with no roll.
                Vector3 accuracyRnd = new Vector3(Random.Range(-accuracy, accuracy), Random.Range(-accuracy, accuracy), 0);
                Quaternion rot = Quaternion.identity;
                rot.eulerAngles = machinegun.eulerAngles + accuracyRnd;
                AmmoPool.Instance.PopEnemyBullet(machinegun.position, rot);
            }
            yield return new WaitForSeconds(shootInterval);
        }
    }
}
