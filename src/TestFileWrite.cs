/*
 * On Start, logs testMsg and saves it encrypted to testfile1.dat, with a passphrase that includes
 * the device name.
 */
using UnityEngine;
using WeldaNo;

public class TestFileWrite : MonoBehaviour {
	public string testMsg = string.Empty;
	// Use this for initialization
	void Start () {
		FileUtils f = new FileUtils ();
		CustomLogger.Log ("testMsg: " + testMsg);
		f.SaveEncryptedToFile ("testfile1.dat", testMsg, "testpassphrase"+SystemInfo.deviceName);
	}
}
