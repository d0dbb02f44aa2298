/*
 * Enemy AI variant that only caches its damage receiver on start and does nothing on each physics
 * step.
 */
using UnityEngine;

public class Bunker : EnemyAI {

    protected override void OnStart() {

        damageReceiver = GetComponent<DamageReceiver>();

    }

    protected override void OnFixedUpdate() {
    }

}
