/*
 * Spawns the hitParticle prefab at a hit and emits it once; the raycast overload turns the
 * effect's up axis along the surface normal.
 */
using UnityEngine;

public class HitableObject : MonoBehaviour {

    public HitNames hitName;

    public Transform hitParticle;
    public void Hit(RaycastHit hit)
    {
        Transform particle = Instantiate(hitParticle, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)) as Transform;
        particle.GetComponent<ParticleEmitter>().Emit();
    }

    public void Hit(Vector3 pos)
    {
        Transform particle = Instantiate(hitParticle, pos, Quaternion.identity) as Transform;
        particle.GetComponent<ParticleEmitter>().Emit();
    }
}
