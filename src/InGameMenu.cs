using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause menu: resume, options and quit. Each button hides the menu and runs its callback; the
/// menu also hides itself when the game is unpaused some other way.
/// </summary>
public class InGameMenu : MonoBehaviour
{
    public Button resumeBtn;
    public Button optionsBtn;
    public Button quitBtn;

    Action onResume;
    Action onOptions;
    Action onQuit;

    void Awake()
    {
        resumeBtn.onClick.AddListener(Resume);
        optionsBtn.onClick.AddListener(Options);
        quitBtn.onClick.AddListener(Quit);
    }

    public void Show(Action resume, Action options, Action quit)
    {
        onResume = resume;
        onOptions = options;
        onQuit = quit;
        gameObject.SetActive(true);
    }

    void Update()
    {
        // Update runs at time scale 0 too; the pause button of a gamepad unpauses without the menu.
        if (GameController.Instance != null && !GameController.Instance.IsPaused)
        {
            gameObject.SetActive(false);
        }
    }

    void Resume()
    {
        Choose(onResume);
    }

    void Options()
    {
        Choose(onOptions);
    }

    void Quit()
    {
        Choose(onQuit);
    }

    void Choose(Action action)
    {
        gameObject.SetActive(false);
        if (action != null)
        {
            action();
        }
    }
}
