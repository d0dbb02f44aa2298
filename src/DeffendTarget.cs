/*
 * Tracks the health of an object the player must protect. On start it localizes its health-stage
 * messages and death message and registers them with avatar playback. After a short delay it
 * localizes its display name and may create a HUD life bar. ApplyDamage lowers life, plays the
 * message for the current health band, and enables damage particles whose threshold is above the
 * remaining health fraction. When life reaches zero it plays the death message and reports the
 * loss to the mission manager; the life bar can be hidden and later re-enabled after a delay.
 */
using UnityEngine;
using System.Collections;

public class DeffendTarget : MonoBehaviour {
	
	public string defendName;
	public int life;
	public bool showMessage;
	public AvtMessage[] messages;
	public AvtMessage deathMessage;
	public bool showParticle;
	public bool destroyOnPlayerCol;
	public bool useArrow;
	public bool useL8nTag;
	public bool ignoreL8n;
    public bool ignoreLifeBar;
	public GameObject arrow;
	public DamageParticles[] particles;

	private int startLife;
	private float lifeMsgAmnt;
    private int test;

    // Use this for initialization
    IEnumerator Start () {
		startLife = life;
		// Width of each health band used by CallMessage; for example, life 100 with 4 messages
		// gives bands 25 wide.
		if(messages != null && messages.Length > 0)
			lifeMsgAmnt = (float)life / messages.Length;
		
		AvatarPlayback avtpl = AvatarPlayback.Instance;

		for ( int i = 0; i < messages.Length; i++ ){
			messages [i].msg = MissionManager.Instance.currentMission.GetLocalizedMsg (messages [i].tag);
			avtpl.CreateMessage (messages [i]);
		}
		deathMessage.msg = MissionManager.Instance.currentMission.GetLocalizedMsg (deathMessage.tag);
		avtpl.CreateMessage (deathMessage);

		yield return new WaitForSeconds (0.2f);
		
		if(!ignoreL8n){
            if (useL8nTag)
            {
                defendName = MissionManager.Instance.currentMission.GetLocalizedMsg(defendName);
            }
            else
            {
                defendName = MissionManager.Instance.currentMission.GetLocalizedMsg("M_DEF_NAME");
            }
        }
		if(!ignoreLifeBar)
			HUD.Instance.CreateTgtLifeBar(defendName);
	}
	
	public void ApplyDamage ( int damage ) {
		// Once life is at or below zero further hits are ignored, so the death handling below runs
		// only on the hit that crosses zero.
		if ( life <= 0 )
			return;
        life -= damage;

        if ( showMessage )
			CallMessage ();
		
		if(showParticle && life > 0) {
			// Remaining health fraction; for example, 30 of 100 gives 0.3, so any inactive
			// particle with percentage 0.5 is enabled, and it stays enabled from then on.
			float hp = (float)life / (float)startLife;
            for(int i = 0; i < particles.Length; i++)
				if(!particles[i].IsActive && particles[i].percentage > hp)
					particles[i].Enable();  
		}
		
		if ( life <= 0 ) {
			if(!deathMessage.Played)
				AvatarPlayback.Instance.Play (deathMessage);

            Debug.Log("Mission failed on Deff tgt");
			MissionManager.Instance.DeffTargetDestr();

			if(useArrow) arrow.SetActive (false);
		}else if(!ignoreLifeBar){
			UpdateLifebar();
		}

  }
	
	void CallMessage () {
		// Bands are matched in reverse, so band 0 (lowest life) plays the last message; with life
		// 100 and 4 messages, life 60 falls in band 2 (50 to 75) and plays messages[1]. The
		// comparisons are strict, so life exactly on a band edge plays nothing.
		int index = messages.Length - 1;
		for ( int i = 0; i < messages.Length; i++ )
			if ( life > i * lifeMsgAmnt && life < (i+1) * lifeMsgAmnt && !messages [index - i].Played )
				AvatarPlayback.Instance.Play ( messages [index - i] );
		
	}
	
	void OnTriggerEnter ( Collider other ) {
		if(!destroyOnPlayerCol)
			return;
		if ( other.CompareTag ( "Player" ) ) {
			// Deals the full starting life as damage so the loss handling in ApplyDamage runs,
			// then damages the player's plane and hides this object.
			ApplyDamage(startLife);
			AirplaneMotion.Instance.ApplyDamage(200);
			gameObject.SetActive(false);
		}
	}

    public void SetIgnoreLifebar(bool ignore)
    {
        ignoreLifeBar = ignore;
    }

    public void UpdateLifebar()
    {
        float amount = (float)life / (float)startLife;
        HUD.Instance.DefendTargetHit(amount);
    }


    public void WaitAndActivateAndUpdateLifebar()
    {
        // Calls ActivateAndUpdateLifebar by name after two seconds, which clears ignoreLifeBar,
        // creates the bar and fills it with the current fraction.
        Invoke("ActivateAndUpdateLifebar", 2.0F);
    }

    public void ActivateAndUpdateLifebar()
    {
        SetIgnoreLifebar(false);
        HUD.Instance.CreateTgtLifeBar(defendName);
        UpdateLifebar();
    }
}
