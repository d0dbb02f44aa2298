/*
 * Keeps a frigate's gun aimed at a lead point on its target every physics step. In DEFEND missions
 * only, it also fires a missile each missileLaunchDelay seconds while it still has hit points.
 * Each launch runs FireMissile as a coroutine: the missile is spawned pointing straight up, left
 * for half a second, then turned for two seconds toward a random point near the DefendTarget.
 */
using UnityEngine;
using System.Collections;

public class FrigateAI : EnemyAI {
    public Transform missilePrefab;
    public float missileLaunchDelay = 5f;

    GameObject secondaryTarget;
    float delay;
    bool attackTarget;

    protected override void OnStart() {
        base.OnStart();

        attackTarget = MissionManager.Instance.CurrentMission.type == MissionType.DEFEND;
        // Outside DEFEND missions setup stops here, so secondaryTarget is never looked up and
        // missiles are never fired.
        if (!attackTarget)
            return;

        secondaryTarget = GameObject.FindWithTag("DefendTarget");
        delay = missileLaunchDelay;
    }

    protected override void OnFixedUpdate() {
        transform.position = transform.position + Vector3.zero;

        if (!target)
            return;

        // Same lead formula as the jet: player rigidbody speed times range, divided by 1200, gives
        // how far ahead along the target's forward the gun aims.
        float time = MoverController.Instance.GetComponent<Rigidbody>().velocity.magnitude * Vector3.Distance(transform.position, target.transform.position) / 1200;
        Vector3 targetEstimatedPos = target.transform.position + target.transform.forward * time;
        machinegun.LookAt(targetEstimatedPos);

        // A finished route stops missile fire but not gun aiming.
        if (finished)
            return;

        if (!attackTarget)
            return;

        if (delay > 0) {
            delay -= Time.deltaTime;
        } else {
            if (damageReceiver.HitPointsLeft > 0) {
                delay = missileLaunchDelay;
                StartCoroutine(FireMissile());
            }
        }
    }

    IEnumerator FireMissile() {
        Quaternion rot = new Quaternion();
        // Rotating -90 degrees around X points the missile's forward axis straight up.
        rot.eulerAngles = new Vector3(-90f, 0f, 0f);
        Transform missile = (Transform)Instantiate(missilePrefab, transform.position, rot);
        MissileControllerAI mCtrl = missile.GetComponent<MissileControllerAI>();
        mCtrl.Owner = gameObject;

        yield return new WaitForSeconds(0.5f);

        float counter = 2.0f;

        // The impact point is scattered up to 50 units along the defend target's forward and up to
        // 5 along its up.
        Vector3 impactPoint = secondaryTarget.transform.position +
            secondaryTarget.transform.forward * Random.Range(-50.0f, 50.0f) +
            secondaryTarget.transform.up * Random.Range(-5.0f, 5.0f);

        while (counter > 0.0f) {
            // Slerp by Time.deltaTime each frame eases the nose toward the point; after two
            // seconds LookAt snaps it exactly on.
            missile.rotation = Quaternion.Slerp(missile.rotation, Quaternion.LookRotation(impactPoint - missile.position), Time.deltaTime);
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        missile.LookAt(impactPoint);
    }
}
