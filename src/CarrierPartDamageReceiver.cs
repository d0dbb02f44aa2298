/*
 * Forwards damage on a part up the hierarchy as a DamageReceived message.
 */
using UnityEngine;

public class CarrierPartDamageReceiver : MonoBehaviour 
{
	private void ApplyDamage(float d)
	{
		gameObject.SendMessageUpwards("DamageReceived",d);	
	}
}
