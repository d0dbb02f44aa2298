/*
 * Achievement list for a kill; IsValid is true only when the array exists and is non-empty.
 */
using UnityEngine;

public class EnemyKilledEvent : MonoBehaviour {

	public AchievementsInfo[] achievements;

	public bool IsValid() {
		if (achievements == null)
			return false;

		if (achievements.Length == 0)
			return false;
        
		return true;
	}
}
