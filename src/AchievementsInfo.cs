/*
 * Inspector data holding achievement ID arrays and step counts, with a read-only accessor for the
 * main ID array.
 */
using UnityEngine;

public class AchievementsInfo : MonoBehaviour {
	public string[] achievementIDs;
	public string[] iOSachievementsIDS;
	public bool isMultipleSteps;
	public int[] steps;

	public string[] AchievementIDs {
		get {return achievementIDs;}
	}

}
