/*
 * On Awake, loads its assigned music container into the music controller.
 */
using UnityEngine;

public class MusicPackSelector : MonoBehaviour {
    public MusicContainer specialMisisons;
    public MusicController music;

    void Awake()
    {
        music.LoadMusics(specialMisisons);
    }
}
