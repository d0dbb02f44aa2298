/*
 * Publishes the player's two steering values to other scripts through the GameInput singleton.
 * Setup reads the chosen movement control from StateKeeper and builds an AxisMethod. That is
 * either an accelerometer or a gamepad whose buttons are bound to gameplay callbacks through
 * GameAction objects. Every frame, Update advances that axis and copies its x and y into
 * horizontal and vertical. The accelerometer can be recalibrated at runtime, which also saves the
 * matrix and marks the session as calibrated.
 */
using UnityEngine;
using System;

public class GameAction
{
    public Action onEnter;
    public Action onExit;
    public string btnName;

    public void OnEnter()
    {
        if(onEnter != null) onEnter();
    }

    public void OnExit()
    {
        if(onExit != null) onExit();
    }

    /// <summary>
    /// Inside GameAction the name Action resolves to this nested parameterless delegate rather than
    /// System.Action, because members of the type win over the using import.
    /// </summary>
    public delegate void Action();
}

public class GameInput : MonoBehaviour 
{
    /// <summary>
    /// Set by the first GameInput to wake; later copies destroy their own GameObject.
    /// </summary>
    private static GameInput instance;
    public static GameInput Instance {
        get {
            return instance;
        }
    }

    private InputMethod currentMethod;

    private AxisMethod currentAxis;

    [HideInInspector]
    public float horizontal;

    [HideInInspector]
    public float vertical;

    #region ACTIONS

        private GameAction fire;

        private GameAction boost;

        private GameAction nextWeapon;

        private GameAction prevWeapon;

        private GameAction machineGun;

        private GameAction pause;

        private GameAction cam;

        private GameAction minimap;

    #endregion

    void Awake()
    {
        if (instance != null)
        {
            Destroy (gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        Setup();
    }

    public void Setup()
    {
        // The touch pad branch leaves currentAxis unset and disables the component, so Update,
        // which calls into currentAxis, does not run.
        switch(StateKeeper.Instance.MMControl)
        {
            case MovementControl.Accelerometer:
                SetAcelerometer();
            break;

            case MovementControl.TouchPad:
                enabled = false;
            break;

            case MovementControl.GamePad:
                // Must run before the adds below, since it creates the GameAction objects;
                // gp.Setup likewise creates the list they go into.
                SetGamePadActions();
                var gp = new GamePad();
                gp.Setup();
                 
                gp.actions.Add(machineGun);
                gp.actions.Add(pause); 
                gp.actions.Add(boost);
                gp.actions.Add(fire);
                gp.actions.Add(prevWeapon);
                gp.actions.Add(nextWeapon);
                gp.actions.Add(cam);
                gp.actions.Add(minimap);

                currentAxis = gp;
            break; 
        }
    }

    void Update()
    {
        currentAxis.Update();
        horizontal = currentAxis.x;
        vertical = currentAxis.y;
    }

    public void Reset()
    {
        horizontal = vertical = 0;    
    }

    public void SetAcelerometer()
    {
        // Re-enables the component in case an earlier Setup disabled it; the new Acelerometer
        // restarts its filter from a fresh reading.
        this.enabled = true;
        currentAxis = new Acelerometer();
        currentAxis.Setup();
    }

    public void CalibrateAccelerometer()
    {
        try {
            // This direct cast throws when the axis is a GamePad; the catch logs the exception and
            // the session flag below is not set.
            var accel = (Acelerometer)currentAxis;
            if (accel != null)
            {
                accel.CalibrateAccelerometer();
                accel.SaveCalibrationMatrix();
                // Runs one filtered step with the new matrix so horizontal and vertical reflect it
                // before the next frame.
                currentAxis.Update();
                horizontal = currentAxis.x;
                vertical = currentAxis.y;
            }

            StateKeeper.Instance.calibAccelThisSession = true;

        } catch (Exception e) {
            Debug.LogError(e);
        }
    }

    private void SetGamePadActions()
    {   
        var player = GameObject.Find("Player");

        // Without a Player object no actions are built and the component is disabled.
        if(!player)
        {
            enabled = false;
            return;
        }

        var machine = player.GetComponent<MachineGun>();

        machineGun = new GameAction();
        machineGun.onEnter = machine.StartShooting;
        machineGun.onExit = machine.StopShooting;
        machineGun.btnName = "Canon"; 

        pause = new GameAction();
        // Pause acts on release only; fire and camera act on press only.
        pause.onExit = GameController.Instance.TogglePause;
        pause.btnName = "Pause";

        boost = new GameAction();
        boost.onEnter = MoverController.Instance.StartBoost;
        boost.onExit = MoverController.Instance.StopBoost;
        boost.btnName = "Boost"; 

        fire = new GameAction();
        fire.onEnter = AirplaneCombat.Instance.Shoot;
        fire.btnName = "Missile";

        prevWeapon = new GameAction();
        prevWeapon.onEnter = AirplaneCombat.Instance.PrevAmmo;
        prevWeapon.onExit = ScreenInput.Instance.PrevWeapon;
        prevWeapon.btnName = "PrevWeapon"; 

        nextWeapon = new GameAction();
        nextWeapon.onEnter = AirplaneCombat.Instance.NextAmmo;
        nextWeapon.onExit = ScreenInput.Instance.NextWeapon; 
        nextWeapon.btnName = "NextWeapon"; 

        cam = new GameAction();
        cam.onEnter = FollowAirplane.Instance.Switch;
        cam.btnName = "Camera";

        minimap = new GameAction();
        minimap.onEnter = ScreenInput.Instance.ShowMinimap;
        minimap.onExit = ScreenInput.Instance.HideMinimap;
        minimap.btnName = "Map";
    }
}

public abstract class InputMethod
{
    public abstract void Setup();
    public abstract void Update();
}

public abstract class AxisMethod
{
    public Vector3 values;
    public float x;
    public float y;
    public abstract void Setup();
    public abstract void Update();
}
