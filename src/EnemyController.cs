/*
 * Drives an enemy's overlay camera together with its screen frame, name text and life bar. Start
 * sizes the camera rect, builds the frame, bar and text from it, then switches everything off.
 * ActivateCamera asks the EnemyCameraControl singleton to show it, and the singleton calls back
 * into Activating, which grows the frame in a coroutine before enabling the camera. Turning off
 * runs in reverse: CameraOff goes through the singleton, AnimateCameraOff shrinks the frame, and
 * DeactivateCamera hides everything. DetachCamera shakes the camera, turns it off and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour {

    /// <summary>
    /// True from Activating until DeactivateCamera. It gates the LookAt in FixedUpdate and decides
    /// whether CameraOff notifies the singleton.
    /// </summary>
    bool isCamActive;

    Rect labelPos;

    public GameObject camObj;

    UISprite camFrame;
	UITextInstance enemyname;
    UIProgressBar lifeBar;

    [HideInInspector]
    public string enemyName;
    
    /// <summary>
    /// The frame's position and full scale, captured at the end of Start; the show and hide
    /// coroutines pin the frame to this position and grow it back to this height.
    /// </summary>
    Vector3 position, scale;

    DamageReceiver damageReceiver;

    static System.Func<float, float> vw;
    /// <summary>
    /// Half-range of the random offset applied to the camera on each shake step.
    /// </summary>
    float shakeDelta = 1f;


    void Start() {

        #region CAMERA

        //Get the camera pixel rect.
        Rect camRect = camObj.GetComponent<Camera>().pixelRect;

        //Move the rect a little up
        camRect.y -= Screen.height * 0.05f;
        camObj.GetComponent<Camera>().pixelRect = camRect;

        //Make the camera rect a little bigger than it was  
        camRect.width += camRect.width * 0.15f;
        // Both sides grow by 15%, so a 200x100 rect becomes 230x115.
        camRect.height += camRect.height * 0.15f;
        camObj.GetComponent<Camera>().pixelRect = camRect;

        //Invert y
        camRect.y = Screen.height - camRect.y - camRect.height;

        //Apply Extra tiny adjust
        float extraY = camRect.y * 0.05f;

        // The y computed above is counted from the top. The frame is raised by 5% of that y and
        // made taller by the same amount, keeping its bottom edge in place: y=100 becomes y=95
        // with height +5.
        camRect.y -= extraY;
        camRect.height += extraY;

        //Create a camera frame        
        camFrame = UIManager.Instance.GetEnemyCameraFrame(
                0, (int)camRect.y, camRect.width + camRect.width * 0.06f, camRect.height + camRect.height * 0.1f);
        camFrame.autoRefreshPositionOnScaling = true;        
              
        
        #endregion        
        
        #region LIFE BAR

        Rect lifeBarRect = new Rect(0, 0, 4f, 1.2f);
        // The proportional rect is converted to pixels, then its width is overridden to 6% of
        // screen height.
        lifeBarRect = RectUtility.PropToRect(lifeBarRect);
        lifeBarRect.width = Screen.height * 0.06f;

        lifeBar = UIProgressBar.create(UIManager.Instance.uiGameplay, "simplelifebar.png", (int)lifeBarRect.x, (int)lifeBarRect.y, false, -5);
        lifeBar.setSize(lifeBarRect.width, lifeBarRect.height);
        lifeBar.UpdateWidth();
        lifeBar.color = UIManager.Instance.enemyLifeNormColor;
        lifeBar.zIndex = -15;
        // The bar starts hidden and becomes visible only through ActivateCamera or
        // HideLifeBar(false).
        lifeBar.hidden = true;

        #endregion
        
        #region TEXTNAME

        // The life bar rect is reused for the name text: it takes the camera's width, a y measured
        // from the flipped camera y and an x shifted by the camera x, and the text then moves
        // right by 2% of screen width.
        lifeBarRect.width = camRect.width;

        lifeBarRect.y = camRect.y - lifeBarRect.y;
        lifeBarRect.x += camRect.x;

        Rect textRect = lifeBarRect;

        textRect.x += 0.02f * Screen.width;
		enemyname = UIManager.Instance.GetEnemyText((int)textRect.x, (int)textRect.y, textRect.width, textRect.height*1.5f);

        #endregion

        // Read after the frame is built, so the animations restore exactly this position and
        // height.
        position = camFrame.position;
        scale = new Vector3(camFrame.scale.x, camFrame.scale.y, camFrame.scale.z);

        // A higher depth draws it after lower-depth cameras, and clearing only depth lets it
        // overlay their image.
        camObj.GetComponent<Camera>().depth = 100;
        camObj.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        camObj.GetComponent<Camera>().useOcclusionCulling = false;

        // Everything starts off; the camera appears only after ActivateCamera.
        DeactivateCamera();

    }

    void FixedUpdate() {

        // While active, this object keeps turning to face the AirplaneMotion singleton's
        // transform.
        if (isCamActive && camObj != null)
            transform.LookAt(AirplaneMotion.Instance.transform);

    }


    public void SetLifebarValue(float val) {

        lifeBar.value = val;
        // val is expected in 0..1: 1 gives the normal colour, 0 the danger colour, 0.5 the
        // midpoint.
        lifeBar.color = Color.Lerp(UIManager.Instance.enemyLifeDangerColor, UIManager.Instance.enemyLifeNormColor, val);

        // Only an exact zero hides the name text.
        if (val == 0)
            enemyname.hidden = true;

    }

    public void lifeBarPosition(Vector3 refPos, float iconHalf) {

        // With refPos (300, 200) and iconHalf 10 this passes 180 and 290.
        lifeBar.pixelsFromBottomLeft((int)(refPos.y - 2 * iconHalf), (int)(refPos.x - iconHalf));

    }

    public void HideLifeBar(bool hide) {

        lifeBar.hidden = hide;

    }

    public void ActivateCamera() {

        lifeBar.hidden = false;
        // The bar is shown and faded from 0 to 1 before the singleton decides anything, so it
        // appears even when another enemy's camera is already showing.
        lifeBar.alphaFromTo(1.5f, 0, 1, Easing.Linear.easeIn);
        EnemyCameraControl.Instance.Show(this);
    }

    public void Activating() {

        isCamActive = true;

        // The camera stays off while the frame grows; ShowingIn enables it once the frame reaches
        // full height.
        camObj.GetComponent<Camera>().enabled = false;

        camFrame.hidden = false;

        ShowIn();

    }


    #region SHOW

    //Animate the frame in.
    void ShowIn() {

        // These coroutines are started and stopped by name, so the strings must match the method
        // names.
        StopCoroutine("ShowingOff");
        StartCoroutine("ShowingIn");

    }

    IEnumerator ShowingIn() {

        float scaleY = scale.y;

        camFrame.localScale = new Vector3(camFrame.localScale.x, 0, camFrame.localScale.z);

        // Height grows by 0.1 per step of at least 0.015 s, so a full height of 1 takes ten steps.
        // The last step can overshoot a height that is not a multiple of 0.1.
        while (camFrame.localScale.y < scaleY) {

            //SCALE
            camFrame.localScale = new Vector3(
                camFrame.localScale.x, camFrame.localScale.y + 0.1f, camFrame.localScale.z);

            // Keeps the frame pinned to the position captured in Start while its height changes.
            camFrame.position = position;

            yield return new WaitForSeconds(0.015f);
        }


        enemyname.text = enemyName;
		enemyname.hidden = false;
        camObj.GetComponent<Camera>().enabled = true;

    }



    public void CameraOff() {

        // The bar is hidden even when the camera is inactive, which also clears a bar that
        // ActivateCamera showed but the singleton declined.
        lifeBar.hidden = true;

        if (isCamActive) {

            EnemyCameraControl.Instance.Hide(this);
        }

    }

    public void AnimateCameraOff() {

        camObj.GetComponent<Camera>().enabled = false;
		 
		enemyname.hidden = true;
        lifeBar.hidden = true;

        StopCoroutine("ShowingIn");
        StartCoroutine("ShowingOff");
    }

    IEnumerator ShowingOff() {

        // Shrinks in steps of 0.1 until the height is at most 0.1, then DeactivateCamera hides the
        // frame; ShowingIn resets the height to zero before growing again.
        while (camFrame.localScale.y > 0.1f) {

            //SCALE
            camFrame.localScale = new Vector3(
                camFrame.localScale.x, camFrame.localScale.y - 0.1f, camFrame.localScale.z);

            camFrame.position = position;

            yield return new WaitForSeconds(0.015f);

        }

        DeactivateCamera();
    }

    public void DeactivateCamera() {

        camObj.GetComponent<Camera>().enabled = false;

        isCamActive = false;

        camFrame.hidden = true;
		enemyname.hidden = true;

        // Stopping both coroutines stops a pending ShowingOff from calling this again and a
        // pending ShowingIn from re-enabling the camera.
        StopCoroutine("ShowingIn");
        StopCoroutine("ShowingOff");
    }

    #endregion

    public void DetachCamera() {

        // The parent object is the lock target, so this component must sit on a child of the
        // targeted enemy.
        LockTarget.Instance.RemoveTarget(transform.parent.gameObject);

        camObj.GetComponent<Camera>().backgroundColor = Color.red;

        StartCoroutine(AfterDeathLock());

    }

    IEnumerator AfterDeathLock() {

        Vector3 pos = camObj.transform.localPosition;
        float shake;

        // Runs 25 physics steps of jitter. Each step moves all three axes by the same random
        // amount within plus or minus shakeDelta and restores the original position after the
        // step.
        for (int i = 0; i < 25; i++) {

            shake = Random.Range(-shakeDelta, shakeDelta);

            camObj.transform.localPosition = new Vector3(pos.x+shake, pos.y+shake, pos.z+shake);


            yield return new WaitForFixedUpdate();

            camObj.transform.localPosition = pos;
        }

        // CameraOff runs before destruction so the singleton can turn this camera off. The
        // one-second wait lets the shrink coroutine, which runs on this object, finish before
        // Destroy stops it.
        CameraOff();

        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
