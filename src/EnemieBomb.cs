/*
 * A bomb that reacts when it collides with an object carrying the target tag. It then damages the
 * DeffendTarget found by tag in Start, optionally flashes, spawns a huge pooled explosion and an
 * optional fire object, and destroys itself. An object tagged DefendTarget must therefore exist
 * before Start runs.
 */
using UnityEngine;

public class EnemieBomb : MonoBehaviour {

    public string targetTag;
    public bool useFlash;
    public int damage;
    public GameObject fire;
    FlashFogAmbLight flash;
    DeffendTarget deffTgt;

    void Start() {

        if (useFlash)
            flash = FlashFogAmbLight.Instance;

        deffTgt = GameObject.FindGameObjectWithTag("DefendTarget").GetComponent<DeffendTarget>();
    }

    void Update() {

    }

    void OnCollisionEnter(Collision collision) {
        
        Debug.Log(collision.gameObject.name);

        // Collisions with objects that lack the target tag are logged but otherwise ignored.
        if (collision.gameObject.CompareTag(targetTag)) {

            deffTgt.ApplyDamage(damage);

            if (flash)
                flash.Flash();

            ExplosionPool.Instance.Explode(ExplosionPool.ExplosionType.huge, transform.position);

            if (fire)
                Instantiate(fire, transform.position, Quaternion.identity);

            Destroy(this.gameObject);
        }

    }
}
