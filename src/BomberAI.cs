using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Simple script that allows for a spawned AI bomber to layer bombs and create a more dynamic play style.
/// </summary>
public class BomberAI : EnemyAI {
    public GameObject bombPref; //AI's bomb prefab reference.
    public int bombAmmo; //How many bombs a AI bomber carries
    public float bombingInterval; //Delay between each shot.
    /// <summary>
    /// This is compared with sqrMagnitude, so it is a squared distance. 4500 is about 67 units.
    /// </summary>
    public float bombSquareDistance = 4500f; //Distance required before dropping bomb.
    public bool setBombRotation = true;
    public bool checkForBombDistance = true; //To disable AI from dropping bomb based on player distance
    public bool randomDirection; //Gives AI bomb a random drop direction
    public Vector3 bombDirection = Vector3.up;

    //Used for if the bomb has to fall in a straight predetermined direction.
    public Vector3 bombMinDirection = Vector3.up;
    public Vector3 bombMaxDirection = Vector3.up;
    public string defendTargetTag = "DefendTarget"; //Tag name created for target the AI should find at startup.

    List<GameObject> bombs;
    public bool bomb;
    bool bombing;

    protected override void OnStart() {
        // An empty tag falls back to "DefendTarget".
        if (string.IsNullOrEmpty(defendTargetTag)) {
            target = GameObject.FindGameObjectWithTag("DefendTarget");
        } else {
            target = GameObject.FindGameObjectWithTag(defendTargetTag);
        }

        // Bombs are created only when bomb is true. Otherwise bombs stays null and StartBombing
        // returns early.
        if (bomb) {
            SetupBombs();
            if (checkForBombDistance)
                StartCoroutine("CheckBombDistance");
        }
    }

    void SetupBombs() {
        bombing = false;
        bombs = new List<GameObject>();
        GameObject bomb;
        Vector3 rotation = Vector3.zero;
        if (setBombRotation) {
            rotation = transform.rotation.eulerAngles;
            // The bombs inherit the bomber's heading with a fixed 120 degree pitch.
            rotation.x = 120f;
        }

        for (int n = 0; n < bombAmmo; n++) {
            // All bombs are made at start, parented to the bomber and hidden, so they ride along
            // until dropped.
            bomb = Instantiate(bombPref, transform.position, Quaternion.Euler(rotation)) as GameObject;
            bomb.transform.parent = this.transform;
            bombs.Add(bomb);
            bomb.SetActive(false);
        }
    }

    //Once AI bomber flies in distance of target, activate bomb sequence
    IEnumerator CheckBombDistance() {
        // The check runs every half second and stops once bombing begins.
        while (!bombing) {
            yield return new WaitForSeconds(0.5f);

            if ((target.transform.position - transform.position).sqrMagnitude < bombSquareDistance) {
                StartBombing();
            }
        }
    }

    public void StartBombing() {
        if (!bomb || bombing)
            return;

        bombing = true;
        StartCoroutine("Bombing");
    }

    //Bombing sequence
    IEnumerator Bombing() {
        foreach (GameObject go in bombs) {
            // Each bomb is unparented before activation so it falls freely instead of moving with
            // the bomber.
            go.transform.parent = null;
            go.SetActive(true);
            Vector3 dir = bombDirection;
            if (randomDirection) {
                Vector3 min = bombMinDirection;
                Vector3 max = bombMaxDirection;

                // Each axis is drawn separately between min and max.
                dir = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
            }

            // The direction is scaled by the bomber's speed and applied in the bomb's local space
            // as an instant velocity change.
            go.GetComponent<Rigidbody>().AddRelativeForce(dir * velo, ForceMode.VelocityChange);
            yield return new WaitForSeconds(bombingInterval);
        }
    }
}
