/*
 * Hides this object's renderer while the AirplaneMotion instance is within distance and shows it
 * again once the airplane moves out, checking once per second. Two coroutines hand off to each
 * other: CheckClose waits until the target comes near, and CheckFar waits until it leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RenderByDistance : MonoBehaviour
{

    public float distance;
    Transform target;

    void Start()
    {
        target = AirplaneMotion.Instance.transform;
        StartCoroutine("CheckClose");

    }
    IEnumerator CheckClose()
    {
        Debug.Log("distance " + Vector3.Distance(transform.position, target.position));
        while (Vector3.Distance(transform.position, target.position) > distance)
        {
            yield return new WaitForSeconds(1f);
        }
        GetComponent<Renderer>().enabled = false;
        Debug.Log("should disable");
        StartCoroutine("CheckFar");
    }
    IEnumerator CheckFar()
    {
        while (Vector3.Distance(transform.position, target.position) < distance)
        {
            yield return new WaitForSeconds(1f);
        }
        GetComponent<Renderer>().enabled = true;
        Debug.Log("should enabled");

        StartCoroutine("CheckClose");

    }

}
