/*
 * Logs the name of every active Rigidbody once at Start, to show which physics bodies exist.
 */
using UnityEngine;

public class RigidBodyHunter : MonoBehaviour
{

    void Start()
    {
        var objs = GameObject.FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
        for (int i = 0; i < objs.Length; i++)
        {
            Debug.Log("RB:  " + objs[i].name);
            
        }

    }

    void Update()
    {

    }

}
