/*
 * Once waitToStart has passed after Start, registers a new mission with a fixed reward for the
 * player's airplane, then loads that airplane's carrier or airport landing scene.
 */
using UnityEngine;



public class PassThrough : MonoBehaviour
{
    public Difficult difficult;
    public string customName;
    public int reward = 30000;

    public float waitToStart = 0.1f;


    void Start () {
        Invoke("Finish", waitToStart);
	}

    void Finish()
    {
        
        Airplane a = PlaneManager.Instance.GetAirplaneCompByID(Player.Instance.AirplaneID);
        Player.Instance.NewMission(customName, difficult, a.pName, string.Empty);
        // The reward is recorded as mission money, which LandingManager later turns into the
        // landing bonus.
        Player.Instance.AddMissionResult(0, reward, 0f);

        string scene = LandingManager.GetLandingSceneForAirplane(a);
        LoadingScreen.Instance.LoadSceneLockTime(scene);
    }

}
