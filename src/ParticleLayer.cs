using UnityEngine;

/// <summary>
/// Shifts a child particle toward the camera by layerhieght, keeping it offset from its parent, to
/// adjust draw order or apparent layering.
/// </summary>
public class ParticleLayer : MonoBehaviour
{
    public float layerhieght; // the distance to translate the particle from the camera according to the particles position from its parent
    public bool scalehack; // multiply the particles scale by the layerheight, so the apparent size in the camera view is constant.

    // Use this for initialization
    Vector3 position;
    Transform theParent;
    void Start()
    {
        // The original local position is cached once; every frame the offset is recomputed from it
        // rather than from where it was moved last frame.
        position = transform.localPosition;
    }

    void LateUpdate()
    {
        GameObject cam = Camera.main.gameObject;
        Vector3 camVec = cam.transform.position - transform.position;
            float distance = camVec.magnitude;

            if (transform.parent)
            {
                // Applies only when the camera is farther away than layerhieght, or when
                // layerhieght is negative (which pushes away from the camera).
                if (distance > layerhieght || layerhieght < 0)
                {
                    if (scalehack)
                    {
                        transform.localScale = Vector3.one;
                        transform.localPosition = Vector3.zero;
                        theParent = transform.parent;
                        transform.parent = Camera.main.transform;
                        // Example: at distance 10 and layerhieght 2 the factor is 0.8, shrinking
                        // the object as if it sat 2 units nearer the camera.
                        Camera.main.transform.localScale = Vector3.one * (1f / distance * (distance - layerhieght));
                        transform.parent = theParent;
                        // The camera scale is put back to one within the same frame.
                        Camera.main.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        transform.position = transform.parent.TransformPoint(position) + camVec.normalized * layerhieght;
                }
            }

            }

    }
}
