/*
 * Spins the object about its local up axis in response to horizontal drags. While a drag is
 * active, each frame's horizontal delta, clamped to ±10, adds to a signed speed of opposite sign.
 * Deceleration then pulls that speed toward zero, it is capped at maxSpeed, and the object is
 * rotated by it, so the spin coasts after release. A mouse press or a touch beginning starts a
 * drag; a mouse release or a touch ending outside the touch area stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateOnTouch : MonoBehaviour
{
    public Vector3 direction;
    public float startRotation;
    public float speed;
    public float deaceleration;
    public float maxSpeed;


    private bool rotate;
    private float touchSpd;
    private float Xpos;
    private float delta;

    public Rect touchAreaProp;
    private Rect touchAreaRct;


    void Start()
    {
        // Touch positions count y from the bottom of the screen; mirroring y about the screen
        // height makes the rectangle's vertical position count from the top instead.
        touchAreaRct = RectUtility.PropToRect(touchAreaProp);
        touchAreaRct.y = Screen.height - touchAreaRct.y - touchAreaRct.height;

        rotate = false;

        transform.Rotate(Vector3.up * startRotation);

    }

    void Update()
    {
        //touch checking to detect the first point of interacion and drop the last one to identify player release

        if (rotate)
        {
            if (Application.isEditor)
            {
                // In the editor the mouse's horizontal axis supplies delta, and a touch inside the
                // area overrides it below.
                delta = Input.GetAxis("Mouse X");
            }

            if (Input.touchCount > 0)
            {
                if (touchAreaRct.Contains(Input.GetTouch(0).position))
                {
                    delta = Input.GetTouch(0).deltaPosition.x;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    rotate = false;
                }

            }
            // For example, a delta of 25 becomes 10 and -14 becomes -10, which limits how much
            // speed one frame can add.
            if (Mathf.Abs(delta) > 10)
            {
                if (delta > 0)
                    delta = 10;
                if (delta < 0)
                    delta = -10;
            }
            // A positive delta, a drag to the right, lowers the speed, so the object turns the
            // negative way about up.
            touchSpd += -delta * speed * Time.deltaTime;

        }

        // Deceleration pulls speed toward zero without passing it. Within ±0.001 it snaps to zero
        // so it does not flip sign around rest.
        if (touchSpd > 0.001f)
            touchSpd = Mathf.MoveTowards(touchSpd, 0, deaceleration * Time.deltaTime);
        else if (touchSpd < -0.001f)
            touchSpd = Mathf.MoveTowards(touchSpd, 0, deaceleration * Time.deltaTime);
        else
            touchSpd = 0;




        // Input is read after the speed update, so a new press adds speed only from the next
        // frame.
        if (Input.GetMouseButtonDown(0))
        {
            StartRotation();
        }

        if (Input.GetMouseButtonUp(0))
        {
            StopRotation();
        }


        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                rotate = true;
                // delta is cleared on a new touch so the previous drag's last delta is not applied
                // again.
                delta = 0;
            }
        }

        // Speeds inside ±0.001 were already set to zero above, so only the two signed branches
        // need a cap.
        if (touchSpd > 0.001f)
            touchSpd = touchSpd > maxSpeed ? maxSpeed : touchSpd;
        else if (touchSpd < -0.001f)
            touchSpd = touchSpd < -maxSpeed ? -maxSpeed : touchSpd;


        transform.Rotate(Vector3.up * touchSpd);


    }


    private void StartRotation()
    {
        rotate = true;

    }

    private void StopRotation()
    {
        rotate = false;

    }

    public void Reset()
    {
        rotate = false;
        touchSpd = 0;
        delta = 0;
        // Restores the start orientation absolutely, unlike Start, which rotates relative to
        // whatever rotation the object already had.
        transform.rotation = Quaternion.Euler(Vector3.up * startRotation);
    }


}
