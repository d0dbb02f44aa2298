/*
 * Take-off scene manager built on LandingManager. SetupAndStart waits 0.1 seconds in a coroutine,
 * then plays the intro, or goes straight to FinishedIntro in the editor when skipIntro is set, and
 * applies the background music volume if a MusicController exists. Reset and FinishedIntro only
 * raise their events, and Finish loads the scene named LoadingScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class TakeOffManager : LandingManager {
    public enum CarrierTakeOffState {
        SETUP,
    }

    public UnityEvent onReset;

    public override void SetupAndStart() {
        StartCoroutine("WaitAndSetup");
    }

    IEnumerator WaitAndSetup() {
        yield return new WaitForSeconds(0.1f);

        // skipIntro only takes effect inside the editor; builds always play the intro.
        if (Application.isEditor && skipIntro)
            FinishedIntro();
        else
            Intro();

        if (MusicController.Instance != null) {
            MusicController.Instance.SetVolume(bgMusicVolume);
        }
    }

    public void Setup() {
    }

    public void Intro() {
        onIntro.Invoke();
    }

    public void ArmCatapult() {
    }

    public void Launch() {

    }
    
    public override void Reset() {
        onReset.Invoke();
    }

    public override void FinishedIntro() {
        onFinishedIntro.Invoke();
    }

    public override void Finish() {
        LoadingScreen.Instance.LoadSceneInstantShow("LoadingScreen");
    }
}
