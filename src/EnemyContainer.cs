/*
 * Spawns enemies in round-robin order: each Spawn uses the next prefab at the next spawn point,
 * and both indexes wrap to zero on their own, so arrays of different lengths cycle out of step.
 * Spawned objects are flagged as mission targets when isTarget is set.
 */
using UnityEngine;

public class EnemyContainer : MonoBehaviour {

	public Transform[] prefabs, spawnPoints;
	public bool isTarget;
	private int prefindex, spwindex;

	public bool IsReady {
		get {
			return prefabs != null && prefabs.Length > 0 && spawnPoints != null && spawnPoints.Length > 0;
		}
	}

	void Start () {
		spwindex = 0;
		prefindex = 0;
	}

	/// <summary>
	/// Expects IsReady to hold, since both arrays are indexed directly; with isTarget set the
	/// prefab also needs a DamageReceiver.
	/// </summary>
	public GameObject Spawn () {
		Transform obj = Instantiate ( prefabs [prefindex], spawnPoints [spwindex].position, spawnPoints [spwindex].rotation ) as Transform;
		prefindex ++;
		spwindex ++;
		if(isTarget)
			obj.GetComponent<DamageReceiver>().isMissionTarget = true;
		if(spwindex >= spawnPoints.Length)
			spwindex = 0;
		if(prefindex >= prefabs.Length)
			prefindex = 0;
		return obj.gameObject;
	}
}
