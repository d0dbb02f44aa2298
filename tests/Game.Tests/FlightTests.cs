/*
 * Flies missions in the mission scene from the host and checks flight, weapons, enemies, cameras
 * and the HUD. Fly stores the chosen mission and control scheme before loading LoadingScreen, and
 * the tilt test shows the scene acting on that scheme from its first frames. HudTexts gathers the
 * visible HUD strings so tests can search them. Time passes only through EngineHost.RunFor and
 * Step, so each wait sets how far enemies, projectiles and timers have got when the next assertion
 * runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>J13-J17, J21, J22: the mission scene ("LoadingScreen") flown from the host.</summary>
    public class FlightTests : HostScene
    {
        /// <summary>The mission screen's choice, then the scene the hangar loads; the gamepad skips the tilt calibration.</summary>
        static void Fly(int mission, MovementManagerControls control = MovementManagerControls.GamePad)
        {
            ChooseMission(mission);
            // This is set before the load so the scene starts with it; Accelerometer makes the
            // scene show the calibration panel and pause.
            StateKeeper.Instance.MMControl = control;
            Load("LoadingScreen");
        }

        static string[] HudTexts()
        {
            // Only texts whose hidden flag is clear are taken, so a hidden HUD label cannot
            // satisfy a Contains check.
            return UIManager.Instance.uiText.Elements.OfType<UITextInstance>().Where(t => !t.hidden).Select(t => t.text).ToArray();
        }

        static Mission CurrentMission { get { return MissionManager.Instance.CurrentMission; } }

        [Fact]
        public void TheMissionStartsWithItsEnemiesBriefingAndHud()
        {
            Fly(2);
            EngineHost.RunFor(0.5f);

            Assert.Equal("Harbor Defense", Player.Instance.CurrentMission.name);
            Assert.Equal("Enemy bombers are heading for the harbor.", Shown("RadioText"));
            Assert.Contains("Alt: 1640 Ft", HudTexts());
            Assert.Contains("292 kts", HudTexts());

            // At 6.5 s the radio is on its second line. The mission counts 3 enemies but has only
            // 2 targets and 2 bombers, so totalEnemies is not just the number of targets.
            EngineHost.RunFor(6f);
            Assert.Equal("Keep them away from the ships.", Shown("RadioText"));
            Assert.Equal(3f, CurrentMission.totalEnemies);
            Assert.Equal(2, CurrentMission.targets.Count);
            Assert.Equal(2, GameObject.FindObjectsOfType<BomberAI>().Length);
        }

        [Fact]
        public void AmmoBoughtInTheHangarIsAddedToTheMissionsAndWhatIsLeftGoesBackToTheSlot()
        {
            // A score of 1000 pays for two missiles at $100 each. The mission then shows 8, one
            // shot leaves 7, and back in the hangar the slot reads 7/8, so the rounds not fired go
            // back to the slot.
            Player.Instance.score = 1000;
            ChooseMission(1);
            Load("HangarScreen");
            Type("click NextButton");
            EngineHost.RunFor(1f);
            Type("click SelectButton");
            Type("click BuyWeapon0");
            Type("click BuyWeapon0");
            Type("click TakeOffButton");
            EngineHost.RunFor(5f);

            Assert.Equal("8", Shown("WeaponAmount"));
            GunTheJetAndFireAtTheBunker();
            Assert.Equal("7", Shown("WeaponAmount"));
            EngineHost.RunFor(15f);
            Assert.True(Player.Instance.CurrentMission.success);

            Load("HangarScreen");
            Type("click NextButton");
            EngineHost.RunFor(1f);
            Type("click SelectButton");
            Assert.Equal("Missile: 7/8  $100", Shown("Weapon0"));
        }

        [Fact]
        public void TiltCalibratedAtStartSteersAndBoostSpeedsUp()
        {
            // The device lies with gravity along -y when the mission starts. Calibrating at this
            // pose stores AccelCalMatrix11 as 1, checked to 3 decimals.
            EngineHost.SetAcceleration(new Vector3(0f, -1f, 0f));
            Fly(1, MovementManagerControls.Accelerometer);
            // Three frames bring up the calibration panel with the time scale at 0, and the click
            // resumes play.
            EngineHost.Step(3);
            Assert.True(Example.Program.Find("AdjustAccelerometer").activeInHierarchy);
            Assert.Equal(0f, Time.timeScale);

            Type("click CalibrateButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(StateKeeper.Instance.calibAccelThisSession);
            Assert.Equal(1f, PlayerPrefs.GetFloat("AccelCalMatrix11"), 3);

            // Adding -0.5 on z tilts the device away from the calibrated pose. Within 2 s this
            // climbs above 1700 ft and pushes the vertical input above 0.2.
            EngineHost.SetAcceleration(new Vector3(0f, -1f, -0.5f));
            EngineHost.RunFor(2f);
            Assert.True(MoverController.Instance.AltitudeFt > 1700);
            Assert.True(GameInput.Instance.vertical > 0.2f);

            int cruise = MoverController.Instance.SpeedKnots;
            // Boost has to add more than 100 knots in 3 s, and the HUD has to show the new speed.
            Type("call PlayerAirplane StartBoost");
            EngineHost.RunFor(3f);
            Assert.True(MoverController.Instance.SpeedKnots > cruise + 100);
            Assert.Contains(MoverController.Instance.SpeedKnots + " kts", HudTexts());
        }

        [Fact]
        public void TiltChosenInTheOptionsSteersBeforeAnyCalibration()
        {
            Fly(1);
            Type("key Escape");
            Type("click OptionsButton");
            // Tilt picked in the in-game options has no calibration step, and it has to steer
            // right after Resume.
            Type("click AccelerometerButton");
            Type("click BackButton");
            Type("click ResumeButton");
            // Tilted back from the pose the device had when tilt was chosen.
            EngineHost.SetAcceleration(new Vector3(0f, 0.5f, -1f));
            EngineHost.RunFor(1f);
            Assert.True(GameInput.Instance.vertical > 0.2f);
        }

        [Fact]
        public void TheGunKillsTheJetAheadWhichExplodesScoresAndCounts()
        {
            Fly(1);
            EngineHost.RunFor(2.5f);
            // The jet is taken before shooting so that it can be checked after it dies and again
            // after it is removed.
            GameObject jet = GameObject.FindObjectOfType<AircraftAI>().gameObject;

            Type("call Player StartShooting");
            EngineHost.RunFor(3f);
            Type("call Player StopShooting");

            Assert.Equal(0f, jet.GetComponent<DamageReceiver>().HitPointsLeft, 0);
            Assert.False(jet.transform.Find("Body").gameObject.activeSelf);
            // This is one kill of two, worth $100.00 on the HUD.
            Assert.Equal("1/2", CurrentMission.KillsBalance);
            Assert.Contains("+ $100.00", HudTexts());
            Assert.Equal("1 / 2", Shown("RemainingEnemies/Text"));
            Assert.True(Example.Program.Find("TargetDestroyedBanner").activeSelf);
            Assert.Contains("Pilot message: TARGET_DESTROYED", EngineHost.Log);
            // Five seconds later the jet object is gone, so the reference compares equal to null.
            EngineHost.RunFor(5f);
            Assert.True(jet == null);
        }

        [Fact]
        public void AMissileKillsTheLockedEnemyTheNextLockShowsItsCameraAndWeaponsCycle()
        {
            Fly(3);
            EngineHost.RunFor(2.5f);
            GameObject locked = LockTarget.Instance.Target;
            Assert.StartsWith(locked.GetComponent<EnemyAI>().enemyName, Shown("EnemyLabel"));

            // The clicks trace the weapon order: Next from Missile gives Bomb, Prev twice gives
            // Missile then Rockets, and Next returns to Missile. That missile is fired and leaves
            // 5.
            Type("click NextWeaponButton");
            Assert.Equal("Bomb", Shown("WeaponName"));
            Type("click PrevWeaponButton");
            Type("click PrevWeaponButton");
            Assert.Equal("Rockets", Shown("WeaponName"));
            Type("click NextWeaponButton");

            Type("click FireButton");
            Assert.Equal("5", Shown("WeaponAmount"));
            EngineHost.RunFor(8f);
            Assert.True(locked.GetComponent<DamageReceiver>().HitPointsLeft <= 0f);
            EnemyAI next = LockTarget.Instance.Target.GetComponent<EnemyAI>();
            EnemyController camera = next.GetComponentInChildren<EnemyController>();
            // The lock moves to a surviving enemy. That enemy's child camera becomes the current
            // one and its name goes on the HUD.
            Assert.Same(camera, EnemyCameraControl.Instance.current);
            Assert.True(camera.camObj.GetComponent<Camera>().enabled);
            Assert.Contains(next.enemyName, HudTexts());
        }

        [Fact]
        public void TheTigersMultiMissileAndAHighPowerRocketFireFromTheWeaponButtons()
        {
            // Airplane 2 carries the Multi missile, with three left after one shot, and a
            // high-power rocket, with nine left.
            Player.Instance.AirplaneID = 2;
            Fly(3);
            EngineHost.RunFor(2.5f);
            DamageReceiver ship = GameObject.FindObjectOfType<ShipAI>().GetComponent<DamageReceiver>();
            DamageReceiver frigate = GameObject.FindObjectOfType<FrigateAI>().GetComponent<DamageReceiver>();
            Type("click PrevWeaponButton");
            Assert.Equal("Multi", Shown("WeaponName"));
            Type("click FireButton");
            Assert.Equal("3", Shown("WeaponAmount"));
            EngineHost.RunFor(6f);
            Assert.Equal(40f, ship.HitPointsLeft, 0);
            // The frigate still at 100 shows that the Multi shot struck the ship alone.
            Assert.Equal(100f, frigate.HitPointsLeft, 0);

            // The rocket's blast hits every enemy around the locked ship.
            Type("click PrevWeaponButton");
            Type("click FireButton");
            Assert.Equal("9", Shown("WeaponAmount"));
            EngineHost.RunFor(6f);
            Assert.True(ship.HitPointsLeft <= 0f);
            // The blast takes the frigate from 100 to 40 and leaves the missile shooter at 40 too,
            // while the ship, at 40 before, drops to zero or below.
            Assert.Equal(40f, frigate.HitPointsLeft, 0);
            Assert.Equal(40f, GameObject.FindObjectOfType<MissileShooterAI>().GetComponent<DamageReceiver>().HitPointsLeft, 0);
        }

        [Fact]
        public void ABombFallsOnTheGroundTargetAndDamagesItsRadius()
        {
            Fly(1);
            EngineHost.RunFor(2.5f);
            Type("click NextWeaponButton");
            Type("click FireButton");
            // One bomb released leaves 3. The 22 s wait covers the fall; the bunker ends at
            // exactly -100 hit points and the bomb logs its return.
            Assert.Equal(3, AirplaneCombat.Instance.CurrentMissile.amount);
            EngineHost.RunFor(22f);
            Assert.Equal(-100f, GameObject.FindObjectOfType<Bunker>().GetComponent<DamageReceiver>().HitPointsLeft, 0);
            Assert.Contains("Returned Bomb", EngineHost.Log);
        }

        [Fact]
        public void ABombDroppedInADiveWithNothingLockedFallsOnTheGroundAhead()
        {
            // Nose down for 0.5 s, drop with nothing locked, then pull up so the plane clears the
            // ground while the bomb falls ahead of it.
            Fly(2);
            Type("axis Vertical -1");
            EngineHost.RunFor(0.5f);
            Type("axis Vertical 0");
            Type("click NextWeaponButton");
            Type("click FireButton");
            Assert.Null(LockTarget.Instance.Target);
            EngineHost.RunFor(2.5f);
            Type("axis Vertical 1");
            EngineHost.RunFor(0.5f);
            Type("axis Vertical 0");
            EngineHost.RunFor(4f);
            Assert.Contains("Returned Bomb", EngineHost.Log);
        }

        [Fact]
        public void EnemyMissilesFromAJetAndFromTheGroundWarnHitAndLowerTheHudLife()
        {
            Fly(1);
            // After 9 s the test steps one frame at a time, at most 200 frames, until life drops.
            // The warning is sampled every frame because it may show only briefly before the hit.
            EngineHost.RunFor(9f);
            bool warned = false;
            for (int i = 0; i < 200 && AirplaneMotion.Instance.life == 100f; i++)
            {
                EngineHost.Step();
                warned |= Example.Program.Find("MissileWarning").activeSelf;
            }
            Assert.True(warned);
            Assert.Contains("Pilot message: INCOMING_MISSILE", EngineHost.Log);
            // One hit takes 25 of the 100 life points, and the HUD shows 75%.
            Assert.Equal(75f, AirplaneMotion.Instance.life);
            Assert.Contains("75%", HudTexts());

            // Mission 3: the ship's and the launcher's missiles, launched from the ground.
            Fly(3);
            // Up to 600 frames are allowed for a missile launched from the ground to hit; again
            // one hit costs 25.
            for (int i = 0; i < 600 && AirplaneMotion.Instance.life == 100f; i++) EngineHost.Step();
            Assert.Equal(75f, AirplaneMotion.Instance.life);
        }

        [Fact]
        public void BombersFollowTheirPath()
        {
            Fly(2);
            EngineHost.RunFor(3f);
            Transform bomber = GameObject.FindObjectOfType<BomberAI>().transform;
            // This is the bomber's waypoint. In 2 s the bomber has to close 150 to 170 units on
            // it, about 75 to 85 per second, which shows it is heading there.
            Vector3 waypoint = new Vector3(0f, 400f, 1500f);
            float before = Vector3.Distance(bomber.position, waypoint);
            EngineHost.RunFor(2f);
            Assert.InRange(before - Vector3.Distance(bomber.position, waypoint), 150f, 170f);
        }

        [Fact]
        public void CameraSwitchIsRememberedAndTheMinimapToggles()
        {
            Fly(1);
            // The clicks cycle the view: first the second camera, then the cockpit view. The
            // cockpit view is stored as currentCam 2 and restored on the next flight.
            Type("click CameraButton");
            Assert.True(FollowAirplane.Instance.cam2.enabled);
            Assert.False(FollowAirplane.Instance.cam1.enabled);
            Type("click CameraButton");
            Assert.Equal(2, StateKeeper.Instance.currentCam);
            Assert.True(PlaneManager.Instance.Airplane.cockpit.panelCam.enabled);

            Type("click MinimapButton");
            Assert.True(MinimapCamera.Instance.Cam.enabled);
            Type("click MinimapButton");
            Assert.False(MinimapCamera.Instance.Cam.enabled);

            Fly(1);
            Assert.True(FollowAirplane.Instance.cockpitCam.enabled);
            Assert.Equal(2, StateKeeper.Instance.currentCam);
        }

        [Fact]
        public void ASavedCockpitViewOnAnAirplaneWithoutCockpitStartsInTheChaseView()
        {
            Fly(1);
            Type("click CameraButton");
            Type("click CameraButton");
            // The scene is loaded directly and the cockpit removed before any frame runs, so the
            // saved cockpit view (currentCam 2) has to fall back to the chase camera cam1.
            EngineHost.LoadScene("LoadingScreen");
            PlaneManager.Instance.Airplane.cockpit = null;
            EngineHost.Step(2);
            Assert.True(FollowAirplane.Instance.cam1.enabled);
            Type("click CameraButton");
            Assert.True(FollowAirplane.Instance.cam2.enabled);
        }

        [Fact]
        public void TheLockedEnemyShowsItsCameraAndLifeBar()
        {
            Fly(1);
            EngineHost.RunFor(2.5f);
            // After 2.5 s of mission 1 the bunker is the locked target, so its camera is the
            // current one.
            EnemyController bunker = GameObject.FindObjectOfType<Bunker>().GetComponentInChildren<EnemyController>();
            Assert.Same(bunker, EnemyCameraControl.Instance.current);
            Assert.True(bunker.camObj.GetComponent<Camera>().enabled);
            Assert.Contains("Bunker", HudTexts());
        }

        [Fact]
        public void TheCarriersAttackersShrinkItsLifeBarThenItExplodesAndTheMissionEnds()
        {
            Fly(4);
            EngineHost.RunFor(20f);
            // After 20 s of attacks, the carrier's only life bar sprite is 40 to 80 wide.
            Assert.InRange(CSpriteManager.Instance.Sprites.Single().width, 40f, 80f);

            int explosions = 0;
            // The loop runs up to 900 frames and stops at the first frame with carrier explosions.
            // All three appear together, and the life bar sprite is removed.
            for (int i = 0; i < 900 && explosions == 0; i++)
            {
                EngineHost.Step();
                explosions = GameObject.FindObjectsOfType<ExplosionController>().Count(e => e.name == "CarrierExplosion(Clone)");
            }
            Assert.Equal(3, explosions);
            Assert.Empty(CSpriteManager.Instance.Sprites);
            EngineHost.RunFor(3.5f);
            // Three and a half seconds later the mission has ended, and it counts as a failure.
            Assert.True(GameController.Instance.MissionEnded);
            Assert.False(Player.Instance.CurrentMission.success);
        }
    }
}
