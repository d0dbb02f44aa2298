using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The accelerometer calibration screen: the player holds the device as when flying level and
/// presses calibrate; the pose is saved as neutral, then the screen hides and runs the callback.
/// </summary>
public class AdjustAccelerometer : MonoBehaviour
{
    public Button calibrateBtn;

    Action onDone;

    void Awake()
    {
        calibrateBtn.onClick.AddListener(Calibrate);
    }

    public void Show(Action done)
    {
        onDone = done;
        gameObject.SetActive(true);
    }

    void Calibrate()
    {
        if (GameInput.Instance != null && StateKeeper.Instance.MMControl == MovementManagerControls.Accelerometer)
        {
            // The steering in use becomes the accelerometer (it may have just been chosen in the
            // options) before it is calibrated.
            GameInput.Instance.SetAcelerometer();
            GameInput.Instance.CalibrateAccelerometer();
        }
        else
        {
            Acelerometer accel = new Acelerometer();
            accel.CalibrateAccelerometer();
            accel.SaveCalibrationMatrix();
            StateKeeper.Instance.calibAccelThisSession = true;
        }
        StateKeeper.Instance.Save();

        gameObject.SetActive(false);
        Action call = onDone;
        onDone = null;
        if (call != null)
        {
            call();
        }
    }
}
