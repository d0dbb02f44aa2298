using UnityEngine;

/// <summary>
/// Reaches the scene's CoinsManager, which does not register itself: it is looked up once and
/// looked up again after it is destroyed (null when the scene has none).
/// </summary>
public static class CoinsManagerHolder
{
    private static CoinsManager coinsManager;

    public static CoinsManager CoinsManager
    {
        get
        {
            if (coinsManager == null)
            {
                coinsManager = Object.FindObjectOfType<CoinsManager>();
            }

            return coinsManager;
        }
    }
}
