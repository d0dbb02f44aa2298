/*
 * Toggles lists of GameObjects and Renderers when a collider tagged tagToTest enters the trigger,
 * or sets them to a given state through SetAll. Both paths invoke toggleAction and apply the new
 * state to every listed object and renderer. They then flip each toggleOnce object's own active
 * state once and empty that list.
 */
using UnityEngine;
using System.Collections.Generic;


public class OnTriggerToggle : MonoBehaviour {

    public List<GameObject> toggleOnce;
    public List<GameObject> gameObjects;
    public List<Renderer> renderers;
    public string tagToTest;

    public UnityEngine.Events.UnityEvent toggleAction;

    /// <summary>
    /// Starts true, so the first trigger sets everything in the lists inactive.
    /// </summary>
    bool active = true;

    void Start()
    {
        if( gameObjects == null )
        {
            gameObjects = new List<GameObject>();
        }
        if(toggleOnce == null)
        {
            toggleOnce = new List<GameObject>();
        }
        if(renderers == null)
        {
            renderers = new List<Renderer>();
        }
    }

    void ToggleGameObjects(bool active)
    {
        // Iterates backwards so removing null entries does not skip the element that follows.
        for(int i = gameObjects.Count-1; i >= 0; i--)
        {
            if(gameObjects[i] == null)
            {
                gameObjects.RemoveAt(i);
                continue;
            }
            gameObjects[i].SetActive(active);

        }
    }

    void ToggleRenderers(bool active)
    {
        for (int i = renderers.Count-1; i >= 0; i--)
        {
            if (renderers[i] == null)
            {
                renderers.RemoveAt(i);
                continue;
            }
            renderers[i].enabled = active;
        }
    }

    public void SetAll(bool active)
    {
        toggleAction.Invoke();
        this.active = active;
        ToggleGameObjects(active);
        ToggleRenderers(active);
        ToggleOnce();
    }

    void Toggle()
    {
        toggleAction.Invoke();
        active = !active;
        ToggleGameObjects(active);
        ToggleRenderers(active);
        ToggleOnce();
    }

    void ToggleOnce()
    {
        if(toggleOnce.Count == 0)
        {
            return;
        }
        for(int i = toggleOnce.Count -1; i >= 0; i--)
        {
            if(toggleOnce[i] == null)
            {
                toggleOnce.RemoveAt(i);
            }else{
                toggleOnce[i].SetActive(!toggleOnce[i].activeSelf);
            }
        }
        // Emptied after one pass, so later toggles leave these objects in the state they were
        // flipped to.
        toggleOnce.Clear();
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(tagToTest))
        {
            Toggle();
        }
    }

}
