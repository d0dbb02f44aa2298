/*
 * Enemy missile that, when started, stores its target and speed, precomputes the squared minimum
 * aim distance and starts its LifeControl coroutine. Missiles aimed at the Player register with
 * MissileDetection and unregister on stop or disable. Disabled missiles go back to the enemy
 * buffer of MissilePool.
 */
using UnityEngine;

public class MissileControllerAI : MissileController {
    public MissileDetection mDetector;

    public override void Starter(Transform target, float speed) {
        this.target = target;
        currentSpeed = speed;
        sqrMinAimDistance = minAimDistance * minAimDistance;

        stop = false;

        if (target.CompareTag("Player")) {
            MissileDetection.Instance.AddMissile(this);
        }



        StartCoroutine("LifeControl");
    }

    protected override void OnStop() {
        base.OnStop();

        if (target.CompareTag("Player")) {
            MissileDetection.Instance.RemoveMissile(this);
        }
    }

    protected override void TargetHit(Vector3 pos, Quaternion rot, GameObject hitObj) {
        if (hitObj != null) {
            // DontRequireReceiver means hitting an object without an ApplyDamage handler raises no
            // error.
            hitObj.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void Disable() {
        if (target.CompareTag("Player")) {
            MissileDetection.Instance.RemoveMissile(this);
        }

        MissilePool.Instance.BackToEnemyBuffer(this);
    }
}
