using UnityEngine;

/// <summary>
/// Short log helper.
/// </summary>
public static class CL {
	public static void L (object msg) {
		Debug.Log (msg);
	}
}
