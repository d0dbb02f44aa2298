/*
 * Tracks the carrier's hit points and, on each DamageReceived message, replaces the on-screen
 * health bar with a new sprite. The sprite's width scales with the fraction of hit points left. At
 * zero or below it spawns three explosions along the hull and starts the death coroutine.
 */
using UnityEngine;
using Sprite = SpriteManagerKit.Sprite;

public class CarrierController : MonoBehaviour
{
	public float totalPoints = 1000;
	private float hitPoints;
	public Transform explosion;
	
	private Sprite lifeSprite;
	
	float spriteCoefficient = 0.5f;
	
	//--------------------------------------------------------------------------
	private void Start()
	{
		hitPoints = totalPoints;
	}
	
	//--------------------------------------------------------------------------
	private void DamageReceived(float d)
	{
		// Once the carrier is destroyed, further hits return here, so the explosions and the death
		// coroutine run only once.
		if(hitPoints <= 0) return;

		hitPoints -= d;
		
		// The old bar's object and sprite are removed first, so at most one bar exists.
		if(lifeSprite != null)
		{
			Destroy(lifeSprite.client);
			CSpriteManager.Instance.RemoveSprite(lifeSprite);
		}
		
		lifeSprite = null;
		
		if(hitPoints > 0)
		{
			float percent = hitPoints/totalPoints;
			
			GameObject spriteObj = new GameObject("_CarrierLifeSprite");
			
			// With the 0.5 coefficient and half health, x is -Screen.width/2 + 68 - 25 and the
			// width is 50.
			spriteObj.transform.position = new Vector3(-Screen.width*spriteCoefficient + (136*spriteCoefficient) - (100* spriteCoefficient * (1-percent)),424,1);
			
			if(percent < 0.33f)
			{
				lifeSprite = CSpriteManager.Instance.AddSprite(spriteObj,200*spriteCoefficient*percent,30*spriteCoefficient,0,144,40,8,false);
			}
			else if(percent < 0.66f)
			{
				lifeSprite = CSpriteManager.Instance.AddSprite(spriteObj,200*spriteCoefficient*percent,30*spriteCoefficient,0,137,40,8,false);
			}
			else
			{
				lifeSprite = CSpriteManager.Instance.AddSprite(spriteObj,200*spriteCoefficient*percent,30*spriteCoefficient,0,129,40,8,false);
			}
		}
		else
		{
			Vector3 forward = transform.forward * 80;
			
			Transform clone = (Transform)Instantiate(explosion, transform.position + Vector3.up*10, Quaternion.identity);
			Transform clone2 = (Transform)Instantiate(explosion, transform.position + Vector3.up*10+forward, Quaternion.identity);
			Transform clone3 = (Transform)Instantiate(explosion, transform.position + Vector3.up*10-forward, Quaternion.identity);
			
			StartCoroutine(StaticMethods.Die(3, false));
		}
	}
}
