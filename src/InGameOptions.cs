using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-mission options: the steering (accelerometer, touch pad or gamepad, kept in
/// StateKeeper.MMControl) and the accelerometer calibration. Back hides it and runs the callback.
/// </summary>
public class InGameOptions : MonoBehaviour
{
    public Button accelerometerBtn;
    public Button touchPadBtn;
    public Button gamePadBtn;
    public Button calibrateBtn;
    public Button backBtn;

    /// <summary>Shows the steering chosen.</summary>
    public Text controlTxt;

    public AdjustAccelerometer adjustAccel;

    Action onBack;

    void Awake()
    {
        accelerometerBtn.onClick.AddListener(() => SetControl(MovementManagerControls.Accelerometer));
        touchPadBtn.onClick.AddListener(() => SetControl(MovementManagerControls.TouchPad));
        gamePadBtn.onClick.AddListener(() => SetControl(MovementManagerControls.GamePad));
        calibrateBtn.onClick.AddListener(Calibrate);
        backBtn.onClick.AddListener(Back);
    }

    public void Show(Action back)
    {
        onBack = back;
        gameObject.SetActive(true);
        Refresh();
    }

    void Update()
    {
        // The game was unpaused some other way (a gamepad's pause button).
        if (GameController.Instance != null && !GameController.Instance.IsPaused)
        {
            gameObject.SetActive(false);
        }
    }

    void SetControl(MovementManagerControls control)
    {
        StateKeeper.Instance.MMControl = control;
        Refresh();
    }

    void Refresh()
    {
        MovementManagerControls control = StateKeeper.Instance.MMControl;
        controlTxt.text = control.ToString();
        // Only the accelerometer has something to calibrate.
        calibrateBtn.interactable = control == MovementManagerControls.Accelerometer;
    }

    /// <summary>
    /// The calibration screen replaces the options until it is done.
    /// </summary>
    void Calibrate()
    {
        if (StateKeeper.Instance.MMControl != MovementManagerControls.Accelerometer)
        {
            return;
        }
        gameObject.SetActive(false);
        adjustAccel.Show(() => Show(onBack));
    }

    void Back()
    {
        gameObject.SetActive(false);
        if (onBack != null)
        {
            onBack();
        }
    }
}
