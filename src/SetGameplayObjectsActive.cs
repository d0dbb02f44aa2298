using UnityEngine;

/// <summary>
/// Scene singleton that switches the gameplay objects (HUD, controls...) on and off together, as
/// the landing intro and the end of the landing do.
/// </summary>
public class SetGameplayObjectsActive : MonoBehaviour
{
    static SetGameplayObjectsActive instance;

    public static SetGameplayObjectsActive Instance { get { return instance; } }

    public GameObject[] gameplayObjects;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetActive(bool active)
    {
        for (int i = 0; i < gameplayObjects.Length; i++)
        {
            if (gameplayObjects[i] != null)
            {
                gameplayObjects[i].SetActive(active);
            }
        }
    }
}
