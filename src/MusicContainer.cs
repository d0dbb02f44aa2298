/*
 * Holds the clips for gameplay music, mission completion and mission failure.
 */
using UnityEngine;

public class MusicContainer : MonoBehaviour {
    public AudioClip[] inGameMusics;
    public AudioClip completedMusic;
    public AudioClip failedMusic;
}
