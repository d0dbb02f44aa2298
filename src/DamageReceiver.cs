/*
 * Tracks an enemy's hit points and runs its death. Start fills hitPointsLeft, looks up an optional
 * CustomDeath, EnemyAI, an AimAssist child and a renderer, and for bosses creates the HUD life bar
 * after half a second. ApplyDamage subtracts damage and updates the AI controller's life bar. When
 * hit points reach zero it picks a death path (CustomDeath, falling with physics, or an
 * explosion), then notifies game events, the mission or game controller, score, HUD and pilot
 * messages.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class DamageReceiver : MonoBehaviour {
	
	public float hitPoints = 100f;
	public Transform bigSmoke;

    public ExplosionPool.ExplosionType explosionType;
    public Renderer objRenderer;
    
    public bool isMissionTarget;
	public bool isBoss;
	public bool ignoreLock;
	public bool ignoreDeathEvent;
	public bool sendUnityDeathEvent;
	
	public bool fallAndDie = true;
	public Vector3 fallingRotationAxis = Vector3.forward;
	public float fallingTorqueRange = 20f;
	public float hitPointsLeft;

	protected bool smoke;
	protected bool enemyW;
	
	public GameObject minimapSprite;
	protected Transform explosion;
	protected CustomDeath customDeath;
	
	protected EnemyAI ai;
    
    public EnemyKilledEvent enemyEvent;
    
    public UnityEvent onDeath;
    
    protected Transform aimAssist;
	
	public float HitPointsLeft{
		get{ return hitPointsLeft; }
	}
	
	/// <summary>
	/// Fraction of hit points left; it is not clamped, so overkill makes it negative.
	/// </summary>
	public float normLife{
        get { return hitPointsLeft / hitPoints; }
    }
	
	public EnemyAI EnemyAI{
        get { return ai; }
        set { ai = value; }
    }
	
	IEnumerator Start(){
	
		hitPointsLeft = hitPoints;
		enemyW = false;
		// Objects whose name contains EnemyW skip the death visuals in ApplyDamage but still go
		// through the death notifications.
		if(gameObject.name.Contains("EnemyW")) enemyW = true;
		
		if(bigSmoke)bigSmoke.gameObject.SetActive(false);

		customDeath = GetComponent<CustomDeath>();
		
		if(ai == null)ai = GetComponent<EnemyAI>();
		
		aimAssist = transform.Find("AimAssist");
		
		objRenderer = gameObject.GetComponentInChildren<Renderer>();
		
		// Puts the sprite and its first child on the layer named Minimap, but only for mission
		// targets.
		if( isMissionTarget && minimapSprite != null ){
			minimapSprite.layer = LayerMask.NameToLayer("Minimap");
			if(minimapSprite.transform.childCount > 0) minimapSprite.transform.GetChild(0).gameObject.layer = minimapSprite.layer;
		}
		
		if(isBoss){
			yield return new WaitForSeconds(0.5f);
			HUD.Instance.CreateTgtLifeBar(ai.enemyName);
			HUD.Instance.DefendTargetHit(1);
		}
	}
	
	public virtual void ApplyDamage (float damage) {
		
		// Once hit points are gone, further damage is ignored, so the death handling below runs
		// only once.
		if(hitPointsLeft <= 0)return;
		
		hitPointsLeft -= damage;
		
		if(ai && ai.controller != null){
			// Life is clamped at zero before it reaches the life bar: 100 hit points after 120
			// damage gives -0.2, which is sent as 0.
			float  life  = hitPointsLeft / hitPoints;
			life = (life < 0) ? 0 : life;
			ai.controller.SetLifebarValue(life);
		}
		
		if (hitPointsLeft <= 0) {
			
			if( minimapSprite ){
				minimapSprite.SetActive(false);
			}
			
			ai.controller.DetachCamera();
			ai.StartDeath();
			if(sendUnityDeathEvent)onDeath.Invoke();
			if(!enemyW){
				if(customDeath){
					customDeath.Die(ai.velo);
				}else{
					if( fallAndDie ){
						StartCoroutine("FallAndDie");
					}else{
						Explode();
					}
				}
			}

            GameEventsManager.Instance.EnemyKilled(enemyEvent);

			// With ignoreDeathEvent set, the mission or controller notification, aim assist,
			// score, HUD and pilot message are skipped, although the death visuals and the
			// GameEventsManager call have already run.
			if(ignoreDeathEvent)return;
			if(isMissionTarget){
				MissionManager.Instance.CurrentMission.TargetDestroyed(this);
			} else { 
				GameController.Instance.EnemyKilled();
			}
			
			if(aimAssist) {
				aimAssist.gameObject.SetActive(false);
			}
			
			CollectScore();
			HUD.Instance.TargetDestroyed();
			PilotMessages.Instance.PlayMessage(PilotMessages.Message.TARGET_DESTROYED);
			
			if(isBoss){
				HUD.Instance.HideTgtLifebar();
			}
		}else{
			
			if(isBoss){
				// The boss bar gets the remaining fraction, e.g. 40 of 100 hit points gives 0.4.
				HUD.Instance.DefendTargetHit(normLife);
			}
		}
	}
	
	/// <summary>
	/// Lets the body drop under gravity with a forward impulse from the AI speed and a random spin
	/// about fallingRotationAxis, then explodes it again and destroys it after five seconds.
	/// </summary>
	IEnumerator FallAndDie(){
	
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		if(bigSmoke) bigSmoke.gameObject.SetActive(true);
				
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;
		
		if(ai != null){
			ai.Destroyed();
			ai.enabled = false;
			GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * ai.velo, ForceMode.Impulse);
			float zrand = Random.Range(-fallingTorqueRange, fallingTorqueRange);
			GetComponent<Rigidbody>().AddRelativeTorque(fallingRotationAxis * zrand, ForceMode.Impulse);
		}
		
		Destroy(minimapSprite);
		
		yield return new WaitForSeconds(5f);
	
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		Destroy(gameObject);
		
	}
	
	public void DestroyObject(){
		if(ai != null){
			ai.Destroyed();
			ai.enabled = false;
		}
		Destroy(minimapSprite);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// With an AI attached, only this component is disabled and the object stays; without one, the
	/// object is destroyed immediately.
	/// </summary>
	public void Explode(){
		ExplosionPool.Instance.Explode(explosionType, transform.position);
		if(bigSmoke != null) bigSmoke.gameObject.SetActive(true);
		
		if(ai != null){
			ai.Destroyed();
			enabled = false;
		}else{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Any collision with an object tagged Player deals 100 damage, which is all hit points at the
	/// default hitPoints of 100.
	/// </summary>
	public void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag != "Player")return;
		ApplyDamage(100f);
	}
	
	/// <summary>
	/// Scoring needs the EnemyAI, so objects without one award nothing.
	/// </summary>
	protected void CollectScore(){
		if(ai == null) return;
		
		GameController.Instance.ScoreEnemy(ai);
	}
}
