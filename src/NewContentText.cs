/*
 * Test helper that, on start, deletes the player and removes PlayerPrefs keys built from 0, a key
 * name and an index: indices 0 to 19 for "airpdisp" and 0 to 49 for the four mission keys.
 * ShowDirectly shows one airplane through NewContentController with a logging callback.
 */
using UnityEngine;
using System.Collections;

public class NewContentText : MonoBehaviour {

    public Airplane testAirp;

    public EndMission endmission;

    void Start()
    {
        StartCoroutine("WaitAndTest");
    }

    /// <summary>
    /// Test runs right away on the coroutine's first step; the yield only ends the coroutine.
    /// </summary>
    IEnumerator WaitAndTest()
    {
        Test();
        yield return 0;
    }
    void ShowDirectly()
    {
        Airplane p = PlaneManager.Instance.InstantiateCompByStoreID("airp_a10");
        NewContentController.Instance.ShowAirplane(p, CallbackTest);
    }

    void CallbackTest()
    {
        Debug.Log("callback");
    }

    void Test()
    {
        Player.Instance.DeletePlayer();

        for (int i = 0; i < 20; i++)
        {
            // String concatenation builds the key, so i = 3 gives "0airpdisp3".
            PlayerPrefs.DeleteKey(0 + "airpdisp" + i);
        }
        for (int i = 0; i < 50; i++)
        {
            PlayerPrefs.DeleteKey(0 + "mcomp" + i);
            PlayerPrefs.DeleteKey(0 + "mrank" + i);
            PlayerPrefs.DeleteKey(0 + "mdisp" + i);
            PlayerPrefs.DeleteKey(0 + "mtime" + i);
        }
    }

    void EndedWindow()
    {
        Debug.Log("Ended windows");
    }

    void Update () {
	}
}
