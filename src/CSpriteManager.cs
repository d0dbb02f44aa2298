/*
 * Keeps the most recently awakened CSpriteManager as the shared instance and destroys the game
 * object of any earlier one.
 */
using UnityEngine;

public class CSpriteManager : SpriteManager
{
    private static CSpriteManager instance;

    public static CSpriteManager Instance { get { return instance; } }

    protected override void Awake()
    {
        base.Awake();
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }
}
