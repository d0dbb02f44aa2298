/*
 * At Start, spawns totalObjs inactive copies of the prefab under this transform. Drop then
 * releases them one at a time: each is unparented, activated and pushed by an impulse along a
 * fixed or random direction, with dropInterval between drops. Every Drop walks the same list,
 * which is never refilled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectDropper : MonoBehaviour {

    public GameObject objPref;
    public int totalObjs;
    public float speed = 1f;
    public float dropInterval = 1f;
    public bool randomDirection;
    public Vector3 direction = Vector3.up;
    public Vector3 minDir = Vector3.up;
    public Vector3 maxDir = Vector3.up;

    private bool dropping;

    public Transform startRef;

    List<GameObject> objects;

    void Start() {

        objects = new List<GameObject>();

        if (startRef == null)
            startRef = transform;


        GameObject go;

        for (int i = 0; i < totalObjs; i++) {
            go = Instantiate(objPref, startRef.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            objects.Add(go);
            go.SetActive(false);
        }

    }

    public void Drop() {

        // Calls made while a sequence is running are ignored, so sequences never overlap.
        if (dropping) return;

        StartCoroutine("Dropping");

    }

    IEnumerator Dropping() {

        dropping = true;

        foreach (GameObject go in objects) {

            // Unparenting first lets the object move on its own instead of following this
            // transform.
            go.transform.parent = null;
            go.SetActive(true);

            Vector3 dir = direction;

            if (randomDirection) {

                Vector3 min = minDir, max = maxDir;

                // Each axis is picked independently, e.g. min (0,1,0) and max (1,2,0) can give
                // (0.4,1.7,0).
                dir = new Vector3(
                    Random.Range(min.x, max.x),
                    Random.Range(min.y, max.y),
                    Random.Range(min.z, max.z)
                );

            }

            // Each object needs a Rigidbody. The impulse is applied in the object's local space,
            // and its size scales with speed.
            go.GetComponent<Rigidbody>().AddRelativeForce(dir * speed, ForceMode.Impulse);

            yield return new WaitForSeconds(dropInterval);
        }

        dropping = false;

    }

}
