using UnityEngine;

namespace WeldaNo
{
	/// <summary>
	/// The library's own log: messages and errors go to the engine's log.
	/// </summary>
	public static class CustomLogger
	{
		public static void Log(string msg)
		{
			Debug.Log (msg);
		}

		public static void Error(string msg)
		{
			Debug.LogError (msg);
		}
	}
}
