using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the player's and the enemies' bullets. Pop takes a free bullet (or makes a new one when
/// none is free) and fires it from a position and rotation; every live bullet is moved here each
/// physics step (BulletController.OnUpdate) until it hits or flies past its range and is pushed back.
/// </summary>
public class AmmoPool : MonoBehaviour {

	private static AmmoPool instance;

	public static AmmoPool Instance {
		get { return instance; }
	}

	public GameObject playerBulletPref;
	public GameObject enemyBulletPref;

	public int playerBullets = 60;
	public int enemyBullets = 40;

	/// <summary>Played when an enemy bullet hits the player.</summary>
	public AudioClip hitSound;

	List<BulletController> freePlayer = new List<BulletController>();
	List<BulletController> freeEnemy = new List<BulletController>();
	List<BulletController> live = new List<BulletController>();

	AudioSource audioSource;

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start() {
		audioSource = GetComponent<AudioSource>();

		for (int i = 0; i < playerBullets; i++) {
			BulletController b = Create(playerBulletPref, BulletType.Player);
			if (b != null)
				freePlayer.Add(b);
		}
		for (int i = 0; i < enemyBullets; i++) {
			BulletController b = Create(enemyBulletPref, BulletType.Enemy);
			if (b != null)
				freeEnemy.Add(b);
		}
	}

	BulletController Create(GameObject prefab, BulletType type) {
		if (prefab == null)
			return null;

		GameObject go = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);
		go.transform.parent = transform;
		BulletController bullet = go.GetComponent<BulletController>();
		bullet.bulletType = type;
		bullet.stop = true;
		go.SetActive(false);
		return bullet;
	}

	void FixedUpdate() {
		for (int i = live.Count - 1; i >= 0; i--) {
			// A bullet pushed back or destroyed (GameController.ClearMemory) during the loop is skipped.
			if (i >= live.Count)
				continue;
			BulletController b = live[i];
			if (b == null) {
				live.RemoveAt(i);
				continue;
			}
			b.OnUpdate(Time.deltaTime);
		}
	}

	public void PopPlayerBullet(Vector3 position, Quaternion rotation) {
		Pop(freePlayer, playerBulletPref, BulletType.Player, position, rotation);
	}

	public void PopEnemyBullet(Vector3 position, Quaternion rotation) {
		Pop(freeEnemy, enemyBulletPref, BulletType.Enemy, position, rotation);
	}

	void Pop(List<BulletController> free, GameObject prefab, BulletType type, Vector3 position, Quaternion rotation) {
		BulletController bullet = null;
		while (free.Count > 0 && bullet == null) {
			bullet = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		if (bullet == null)
			bullet = Create(prefab, type);
		if (bullet == null)
			return;

		bullet.gameObject.SetActive(true);
		bullet.StartedAt(position, rotation);
		live.Add(bullet);
	}

	public void PushPlayerBullet(BulletController bullet) {
		Push(bullet, freePlayer);
	}

	public void PushEnemyBullet(BulletController bullet) {
		Push(bullet, freeEnemy);
	}

	void Push(BulletController bullet, List<BulletController> free) {
		bullet.stop = true;
		live.Remove(bullet);
		bullet.gameObject.SetActive(false);
		if (!free.Contains(bullet))
			free.Add(bullet);
	}

	public void PlayHitSound() {
		if (audioSource == null)
			return;
		if (hitSound != null)
			audioSource.PlayOneShot(hitSound);
		else
			audioSource.Play();
	}

	/// <summary>
	/// Destroys every bullet of the pool at the end of a mission; nothing is fired after this.
	/// </summary>
	public void DestroyBullets() {
		DestroyAll(live);
		DestroyAll(freePlayer);
		DestroyAll(freeEnemy);
		enabled = false;
	}

	void DestroyAll(List<BulletController> list) {
		for (int i = 0; i < list.Count; i++) {
			if (list[i] != null)
				Destroy(list[i].gameObject);
		}
		list.Clear();
	}
}
