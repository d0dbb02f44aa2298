/*
 * Flies a bomb straight at the aim marker's position at the player's speed. Each physics step it
 * line-casts from its previous position, and on the first hit it spawns explosions, sends
 * ApplyDamage to Enemy-tagged colliders around the aim point and destroys itself. Its detached
 * camera self-destructs two seconds later. Starting a new bomb destroys the previous bomb's
 * camera.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
    public float damage = 500f;
    public Transform explosionPrefab;
    public float explosionRadius = 250f;
    public LayerMask mask;
    public float aimCameraHeight = 10;

    private Vector3 oldPosition;

    [HideInInspector]
    public Transform camObj;
    private Vector3 impactPoint;
    private Vector3 iv;
    private bool isHit;

    public static BombController lastActive;

    // Use this for initialization
    void Start ()
    {
        if (lastActive)
            Destroy (lastActive.camObj.gameObject);
        
        lastActive = this;

        camObj = GetComponentInChildren<Camera> ().gameObject.transform;
        camObj.parent = null;

        iv = MoverController.Instance.GetComponent<Rigidbody> ().velocity;
        // A stationary player would give zero speed and the bomb would never move, so the velocity
        // gets a length of 1.
        if (iv == Vector3.zero)
            iv -= Vector3.up; 

        // Copied once at launch, so later movement of the marker does not steer the bomb.
        impactPoint = new Vector3 (
            BombAimController.Instance.AimPosition.x,
            BombAimController.Instance.AimPosition.y, 
            BombAimController.Instance.AimPosition.z);

        camObj.position = impactPoint + Vector3.up * aimCameraHeight;
        camObj.eulerAngles = new Vector3(90f, 0f, 0f);

        transform.LookAt (impactPoint);
    }

    void FixedUpdate ()
    {
        Vector3 oldPosition = transform.position;
        // Moves along the forward direction set once by LookAt. The line cast between the old and
        // new position catches surfaces a fast step would jump over.
        transform.Translate (Vector3.forward * Time.deltaTime * iv.magnitude);

        RaycastHit hit;

        if (Physics.Linecast (oldPosition, transform.position, out hit, mask)) {
            Transform e = Instantiate (explosionPrefab, impactPoint, Quaternion.FromToRotation (Vector3.up, hit.normal));
            ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.simple, transform.position);

            // Damage is centred on the aim point, not on where the line cast hit.
            Collider[] theColliders = Physics.OverlapSphere (impactPoint, explosionRadius);

            foreach (Collider collider in theColliders) {

                if (collider.CompareTag ("Enemy")) {
                    if (!isHit) {
                        isHit = true;
                    }
                    collider.SendMessage ("ApplyDamage", damage);
                }
            }

            if (camObj) 
                camObj.GetComponent<BombCameraController>().SelfDestruct();
            
            Destroy (gameObject);
        }
    }
}
