/*
 * Turns device tilt into two smoothed steering values in the range -1 to 1. Setup loads or creates
 * a calibration matrix that rotates the neutral pose onto straight down. Update low-pass filters
 * the calibrated acceleration, maps its x and negated z to x and y, scales them by the saved
 * sensitivity and clamps them. The matrix persists in PlayerPrefs as sixteen floats.
 */
using UnityEngine;

public class Acelerometer : AxisMethod
{
    private float lowpassFilterFactor;

    private float acelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 0.2f;

    private float sensibility;

    public override void Setup ()
    {
        // (1/60) / 0.2 = 1/12, so each Update moves the smoothed value about 8% of the way toward
        // the new reading.
        lowpassFilterFactor = acelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        sensibility = StateKeeper.Instance.Sensitivity;
        LoadCalibrationMatrix();
        // Starts the filter at the current reading instead of at zero; the matrix must be loaded
        // first because GetCalibrated multiplies by it.
        values = GetCalibrated();
    }

    public override void Update ()
    {
        values = Vector3.Lerp(values, GetCalibrated(), lowpassFilterFactor);
        x = values.x;
        y = - values.z;

        // Example: a sensitivity of 2 turns 0.7 into 1.4, which ClampValues cuts to 1.
        x *= sensibility;
        y *= sensibility;

        ClampValues();
    }

    private void ClampValues()
    {
        if(x < -1)
        {
            x = -1;
        }
        else if(x > 1)
        {
            x = 1;
        }

        if(y < -1)
        {
            y = -1;
        }
        else if(y > 1)
        {
            y = 1;
        }
    }

    private Matrix4x4 calibrationMatrix;

    public void CalibrateAccelerometer ()
    {
        Vector3 accel = Input.acceleration;
        accel.x = 0; // the left-right axis won't be available when actually flying the plane;

        Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0f, -1f, 0f), accel);
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, new Vector3(1f, 1f, 1f));

        calibrationMatrix = matrix.inverse;
    }

    private Vector3 GetCalibrated()
    {
        return calibrationMatrix.MultiplyVector(Input.acceleration);
    }

    public void SaveCalibrationMatrix()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                string key = string.Format("AccelCalMatrix{0}{1}", i, j);
                PlayerPrefs.SetFloat(key, calibrationMatrix[i,j]);
            }
        }
    }

    /// <summary>
    /// Before any calibration is saved, the current tilt is taken as the neutral pose.
    /// </summary>
    public void LoadCalibrationMatrix()
    {
        if (!PlayerPrefs.HasKey("AccelCalMatrix00"))
        {
            CalibrateAccelerometer();
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                string key = string.Format("AccelCalMatrix{0}{1}", i, j);
                calibrationMatrix[i, j] = PlayerPrefs.GetFloat(key, 0f);
            }
        }
    }
}
