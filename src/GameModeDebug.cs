/*
 * Exposes a StateKeeper game mode as an inspector field, with no logic.
 */
using UnityEngine;

public class GameModeDebug : MonoBehaviour {
    public StateKeeper.gameMode gameMode;
}
