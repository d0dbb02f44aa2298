/*
 * Stationary launcher that, after the base setup, retargets to the object tagged targetTag and
 * does nothing more if none exists. ShootMissile waits a random part of one interval. Then, each
 * missileInterval, it launches a pooled simple missile from the machinegun transform at a target
 * within missileDistance, warning the pilot when that target is the Player.
 */
using UnityEngine;
using System.Collections;

public class MissileShooterAI : EnemyAI {
    public float missileInterval;
    public float missileDistance = 5000f;
    public string targetTag = "Player";

    // Use this for initialization
    void Start() {
        OnStart();

        target = GameObject.FindWithTag(targetTag);
        if (target == null)
            return;

        StartCoroutine("ShootMissile");
    }

    IEnumerator ShootMissile() {
        // The random first wait staggers launches between launchers.
        yield return new WaitForSeconds(Random.Range(0f, missileInterval));

        // Hit points are checked once per interval, so the loop ends at the first check after
        // death.
        while (damageReceiver.HitPointsLeft > 0) {
            Transform transf = transform;
            Transform tgtTransf = target.transform;
            yield return new WaitForSeconds(missileInterval);
            if ((tgtTransf.position - transf.position).sqrMagnitude < missileDistance * missileDistance) {
                MissilePool.Instance.EnemyLaunch(MissilePool.Type.ENEMY_SIMPLE, machinegun, target.transform, 0);

                if (target.CompareTag("Player")) {
                    PilotMessages.Instance.PlayMessage(PilotMessages.Message.INCOMING_MISSILE);
                }
            }
        }
    }
}
