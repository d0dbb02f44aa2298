/*
 * Window announcing an unlocked mission. Show localizes the mission, displays its name and
 * thumbnail material, then grows the mission object and the earth from zero back to the scales
 * they had when the animation started.
 */
using UnityEngine;
using System.Collections;

public class NewMission : NewContentWindow {

    public GameObject missionObj;
    public Transform earth;

    public float animationDuration;

    public void Show(WindowAction call, Mission mission){
        mission.LocalizeStrings();
        msgTitle = Localization.GlobalStr("ING_MISS_UNLK");
        msgText = mission.missionName;
        missionObj.GetComponent<Renderer>().material = mission.thumbnail;
        base.Show(call);
        StartCoroutine("GrowMisisonObj");
    }
    IEnumerator GrowMisisonObj(){
        Transform objTransf = missionObj.transform;
        Vector3 startingScale = objTransf.localScale;
        Vector3 earthScale = earth.localScale;
        int iterations = 60;
        // Sixty steps. With animationDuration 1.2, step is 0.02 s and lerp rises by about 0.0167
        // per tick. The assignments after the loop set the exact starting scales, which the loop
        // stops short of.
        float step = animationDuration/(float)iterations;
        float lerp = 0;
        for (float time = 0; time < animationDuration; time += step)
        {
            lerp = time/animationDuration;
            objTransf.localScale = Vector3.Lerp(Vector3.zero, startingScale, lerp);
            earth.localScale = Vector3.Lerp(Vector3.zero, earthScale, lerp);
            yield return new WaitForSeconds(step);
        }
        objTransf.localScale = startingScale;
        earth.localScale = earthScale;
    }

}
