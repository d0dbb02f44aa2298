/*
 * Window announcing an unlocked airplane. Show replaces any previously shown plane with the given
 * one, parents it under airplaneObj and puts it and all its children on that object's layer. It
 * then opens the base window and plays an arrival animation, followed by an idle one.
 */
using UnityEngine;
using System.Collections;

public class NewAirplane : NewContentWindow {

    public GameObject airplaneObj;
    GameObject displayingPlane;

    public void Show(WindowAction call, Airplane airplane)
    {
        // The plane adopted by the previous call is destroyed before a new one takes its place.
        Destroy(displayingPlane);

        msgTitle = Localization.GlobalStr("ING_AIRP_UNLK");
        msgText = airplane.pName;

        displayingPlane = airplane.gameObject;
        // The root's layer is set here and again by SetLayerRecursively, which also covers every
        // child.
        displayingPlane.layer = airplaneObj.layer;
        displayingPlane.transform.parent = airplaneObj.transform;
        displayingPlane.transform.localPosition = Vector3.zero;
        displayingPlane.transform.localRotation = Quaternion.identity;
        SetLayerRecursively(displayingPlane, airplaneObj.layer);
        base.Show(call);
        StartCoroutine("PlayAnimation");
    }

    public override void OnStart()
    {
        airplaneObj.SetActive(false);
        base.OnStart();
    }

    void ClearAirpObj()
    {
        
    }
    /// <summary>
    /// Waits for the length of the arrival clip before switching to idle. airplaneObj, hidden in
    /// OnStart, first becomes visible here.
    /// </summary>
    public IEnumerator PlayAnimation()
    {
        Animation anim = airplaneObj.GetComponent<Animation>();
        airplaneObj.SetActive(true);
        anim.Play("airplaneArrive");
        yield return new WaitForSeconds(anim["airplaneArrive"].length);
        anim.Play("airplaneIdle");
    }

    public void SetLayerRecursively(GameObject obj,int layer){
        obj.layer = layer;
        foreach(Transform child in obj.transform){
            SetLayerRecursively(child.gameObject,layer);
        }
    }

}
