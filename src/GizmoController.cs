/*
 * Draws a translucent blue cube in the Scene view covering the collider's bounds, or a unit cube
 * at the object's position.
 */
using UnityEngine;

public class GizmoController : MonoBehaviour {
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0f, 0.0f, 1.0f, 0.5f);
        Vector3 size = Vector3.one;
        Vector3 center = transform.position;
        if (GetComponent<Collider>())
        {
            size = GetComponent<Collider>().bounds.size;
            center = GetComponent<Collider>().bounds.center;
        }
        Gizmos.DrawCube(center, size);
    }
}
