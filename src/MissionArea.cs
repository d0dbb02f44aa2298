/*
 * Keeps the player inside the mission zone marked by this object's trigger. Leaving it starts a
 * HUD warning, a sound and a coroutine that plays each alert timeToAlert seconds apart, then plays
 * the abort message and fails the mission. Coming back in before then stops all three. Start
 * localizes tagged messages and registers them beforehand.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Collections;

public class MissionArea : MonoBehaviour {
	
	public AvtMessage[] alerts;
	public AvtMessage missionAborted;
	public int timeToAlert;

	/// <summary>
	/// Guards the state so repeated exit or enter events neither restart nor stop the alert twice.
	/// </summary>
	private bool isOut;

	// Use this for initialization
	void Start () {
        AvatarPlayback ap = AvatarPlayback.Instance;
        if (!string.IsNullOrEmpty(missionAborted.tag))
            missionAborted.msg = Localization.GlobalStr(missionAborted.tag);
        ap.CreateMessage(missionAborted);
		for ( int i = 0; i < alerts.Length; i++ ) {
            if (!string.IsNullOrEmpty(alerts[i].tag))
                alerts[i].msg = Localization.GlobalStr(alerts[i].tag);
			ap.CreateMessage ( alerts [i] );
        }
    }

    void OnTriggerEnter ( Collider other ) {
        if ( !other.CompareTag ( "Player" ) )
            return;
		if ( isOut ) {
			isOut = false;
			GetComponent<AudioSource>().Stop();
			HUD.Instance.StopConstantWarning();
			StopCoroutine ( "StartAlert" );
        }
    }

    void OnTriggerExit ( Collider other ) {
        if ( !other.CompareTag ( "Player" ) )
            return;
		if ( !isOut ) {
			isOut = true;
			HUD.Instance.ConstantWarning ();
			GetComponent<AudioSource>().Play();
			StartCoroutine ( "StartAlert" );
        }
    }

	/// <summary>
	/// With 3 alerts and timeToAlert 5, the mission fails 15 seconds after leaving; with no alerts
	/// it fails at once.
	/// </summary>
	IEnumerator StartAlert () {
        Debug.Log("Started alert");
		for ( int i = 0; i < alerts.Length; i++ ) {
            AvatarPlayback.Instance.Play ( alerts [i] );
            yield return new WaitForSeconds ( timeToAlert );
		}
		// Uses PriorityPlay for the abort message, unlike the alerts, which use Play.
		AvatarPlayback.Instance.PriorityPlay ( missionAborted );
        GetComponent<AudioSource>().Stop();
        GameController.Instance.MissionFailed ();
	}
}
