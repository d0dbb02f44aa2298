/*
 * Exercises the take-off and landing scenes end to end through HostScene helpers. Each test loads
 * a scene, feeds it typed commands (pointer calls, clicks, keys, axis values), advances simulated
 * time with EngineHost, and then checks object positions, window visibility, displayed text and
 * scores. Take-off tests cover holding and releasing the accelerate button, failing and retrying,
 * and pausing. Landing tests cover passing rings, penalties, autopilot, and how mission difficulty
 * selects the flight spline.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TakeOffLandingTests : HostScene
    {

        [Fact]
        public void HoldingAccelerateTakesOffAndLoadsTheMission()
        {
            // Holding accelerate for four simulated seconds should carry the plane to at least 80
            // units of altitude with no failure window, then the loading overlay hands off to the
            // loading scene.
            Load("TakeOffCarrier1");
            Type("call AccelerateButton OnPointerDown");
            EngineHost.RunFor(4f);

            Assert.True(Obj("TakeOffAirplane").transform.position.y >= 80f);
            Assert.False(Obj("FailedWindow").activeSelf);
            Assert.True(Obj("LoadingCanvas").activeSelf);
            EngineHost.RunFor(3f);
            Assert.Equal("LoadingScreen", Active);
        }

        [Fact]
        public void TheRunGainsSpeedPerSecond()
        {
            Load("TakeOffCarrier1");
            Type("call AccelerateButton OnPointerDown");
            EngineHost.RunFor(1f);
            // 1200 units/s² held for about a second: 600 to 800 units down the runway, at any frame rate.
            Assert.InRange(Obj("TakeOffAirplane").transform.position.z, 600f, 800f);
        }

        [Fact]
        public void ReleasingTooEarlyFailsAndRetryStartsFromRest()
        {
            // Uses the airport scene, where four seconds of acceleration followed by release ends
            // in the failure window rather than a take-off.
            Load("TakeOffAirport1");
            Type("call AccelerateButton OnPointerDown");
            EngineHost.RunFor(4f);
            Type("call AccelerateButton OnPointerUp");
            EngineHost.RunFor(8f);

            Assert.True(Obj("FailedWindow").activeSelf);
            // Copies that Unity instantiates get "(Clone)" appended to their name, so this asserts
            // that no loading overlay was ever spawned.
            Assert.Null(GameObject.Find("LoadingCanvas(Clone)"));

            Type("click RetryButton");
            Assert.False(Obj("FailedWindow").activeSelf);
            Transform plane = Obj("TakeOffAirplane").transform;
            // The plane is checked right after the retry click and again after two idle seconds,
            // which shows it is reset and does not keep rolling without input.
            Assert.True(plane.position.z < 100f);
            EngineHost.RunFor(2f);
            Assert.True(plane.position.z < 100f, "a retry starts from rest");
        }

        [Fact]
        public void LettingGoAtOnceStopsOnTheRunwayWithNoVerdict()
        {
            Load("TakeOffCarrier1");
            Type("call AccelerateButton OnPointerDown");
            EngineHost.RunFor(1f);
            Type("call AccelerateButton OnPointerUp");
            EngineHost.RunFor(4f);
            // One second of acceleration, then four seconds coasting, is long enough to stop; the
            // next two seconds must leave the position unchanged.
            float stoppedAt = Obj("TakeOffAirplane").transform.position.z;
            EngineHost.RunFor(2f);

            Assert.Equal(stoppedAt, Obj("TakeOffAirplane").transform.position.z);
            Assert.True(stoppedAt > 0f, "the plane never rolls back");
            Assert.False(Obj("FailedWindow").activeSelf);
            Assert.Equal("0%", Obj("SpeedText").GetComponent<UnityEngine.UI.Text>().text);
        }
    
        [Fact]
        public void EscapePausesTheRunAndQuittingGoesBackToTheMissionScreen()
        {
            Load("TakeOffCarrier1");
            Type("call AccelerateButton OnPointerDown");
            // Escape is sent while acceleration is held, so a frozen position proves the pause
            // halts movement even under input.
            Type("key Escape");
            float z = Obj("TakeOffAirplane").transform.position.z;
            EngineHost.RunFor(2f);
            Assert.Equal(z, Obj("TakeOffAirplane").transform.position.z);
            Assert.True(Obj("InGameMenu").activeSelf);
            Type("click QuitButton");
            Type("click YesButton");
            // Six seconds covers the transition back to the mission screen after confirming quit.
            EngineHost.RunFor(6f);
            Assert.Equal("MissionScreen", Active);
        }


        [Fact]
        public void FlyingThroughTheRingsLandsPaysTheBonusAndReturnsToTheMissionScreen()
        {
            Load("LandingCarrier1");
            EngineHost.RunFor(8f);
            LandingManager landing = LandingManager.Instance;
            // The last waypoint in the list is the entry ring. After eight seconds it should be
            // hidden, and the ring activeWpts positions further down the list should be showing.
            WaypointFreeFlight entry = landing.waypoints[landing.waypoints.Count - 1];
            Assert.False(entry.gameObject.activeSelf, "a passed ring goes out");
            Assert.True(landing.waypoints[landing.waypoints.Count - 1 - landing.activeWpts].gameObject.activeSelf, "the trail moves ahead");
            Assert.NotEqual("100%", Shown("DistanceText"));

            EngineHost.RunFor(20f);
            Assert.True(Obj("LandingScoreWindow").activeSelf);
            Assert.Equal("Landing successful!", Shown("LandingScoreWindow/Title"));
            // A clean landing pays the full 100,000, both on screen and in the player's stored
            // score.
            Assert.Equal("$100,000.00", Shown("LandingScoreWindow/Value"));
            Assert.Equal(100000, Player.Instance.score);

            Type("click LandingOkButton");
            EngineHost.RunFor(6f);
            Assert.Equal("MissionScreen", Active);
        }

        [Fact]
        public void LeavingTheAreaOrExplodingCostsThePenaltyDownToZeroAndAutopilotStillLands()
        {
            // The control scheme is set before the scene loads, so the axis commands below are
            // what steer the plane.
            StateKeeper.Instance.MMControl = MovementManagerControls.TouchPad;
            Load("LandingAirport1");
            Type("call LandingManager penalty 60000");
            EngineHost.RunFor(3f);
            Type("axis Horizontal 1");
            EngineHost.RunFor(1.5f);
            Type("axis Horizontal 0");
            EngineHost.RunFor(1.5f);
            // A 60,000 penalty from 100,000 leaves 40,000.
            Assert.Equal("- $60,000.00", Shown("PenaltyWindow/Penalty"));
            Assert.Equal("$40,000.00", Shown("PenaltyWindow/Score"));
            Assert.Equal(40000, LandingManager.Instance.GetCurrentScore());

            Type("call PlayerAirplane ApplyDamage 500");
            EngineHost.RunFor(1f);
            // One second after the damage call the score still shows 40,000. The deduction only
            // appears in the later check, where a second 60,000 would go below zero but the score
            // stops at 0.
            Assert.Equal(40000, LandingManager.Instance.GetCurrentScore());
            EngineHost.RunFor(2.5f);
            Assert.Equal("$0.00", Shown("PenaltyWindow/Score"));
            Assert.Equal(0, LandingManager.Instance.GetCurrentScore());

            Type("click AutoPilotButton");
            BezierSpline path = Obj("Spline_easy").GetComponent<BezierSpline>();
            EngineHost.RunFor(3f);
            Vector3 plane = Obj("PlayerAirplane").transform.position;
            // DistanceText is read as the spline parameter. For example, "37%" becomes t = 0.37,
            // clamped to 0–1, and the plane must be within 30 units of that point.
            float t = Mathf.Clamp01(float.Parse(Shown("DistanceText").TrimEnd('%')) / 100f);
            Assert.True(Vector3.Distance(plane, path.GetPoint(t)) < 30f, "the autopilot flies the spline");
            // Steering input is sent while the autopilot is flying, and the landing still
            // completes with a zero payout.
            Type("axis Horizontal 1");
            EngineHost.RunFor(20f);
            Assert.Equal("$0.00", Shown("LandingScoreWindow/Value"));
            Assert.Equal(0, Player.Instance.score);
        }

        [Fact]
        public void TheMissionsDifficultyPicksTheSpline()
        {
            // Each pair links a difficulty to the spline key it should select. EXTREME maps to
            // "hard".
            foreach (var pick in new[] { new { d = Difficult.EXTREME, key = "hard" }, new { d = Difficult.MEDIUM, key = "medium" } })
            {
                Player.Instance.NewMission("M", pick.d, "Falcon", string.Empty);
                Load("LandingCarrier1");
                LandingManager landing = LandingManager.Instance;
                Assert.Equal(pick.key, landing.GetDifficultyAsString());
                Vector3 entry = landing.waypoints[landing.waypoints.Count - 1].transform.position;
                // The entry ring must sit within one unit of the chosen spline's end point,
                // GetPoint(1f).
                Assert.True(Vector3.Distance(entry, Obj("Spline_" + pick.key).GetComponent<BezierSpline>().GetPoint(1f)) < 1f);
                // Switching to the title screen means each iteration loads the landing scene again
                // instead of reusing it.
                EngineHost.LoadScene("TitleScreen");
            }
            Player.Instance.currentMission = null;
            // With no current mission, the reported difficulty is "easy".
            Assert.Equal("easy", LandingManager.Instance.GetDifficultyAsString());
        }

        [Fact]
        public void RingsListedFromTheRunwayOutStillLeadOnFromTheEntry()
        {
            // The scene is loaded directly so both ordering flags can be cleared before the first
            // frames are stepped.
            EngineHost.LoadScene("LandingCarrier1");
            LandingManager landing = Obj("LandingManager").GetComponent<LandingManager>();
            landing.invertOrder = false;
            landing.instantiator.invertedSplineDir = false;
            EngineHost.Step(2);

            int last = landing.waypoints.Count - 1;
            WaypointFreeFlight entry = landing.waypoints[last];
            Assert.Same(landing.waypoints[last - 1], entry.next);
            // Invoking the event by hand stands for the plane reaching the entry ring. This checks
            // that the next link and ring activation still run from the entry even when the list
            // is not inverted.
            entry.reachedWaypoint.Invoke(entry);
            Assert.True(landing.waypoints[last - landing.activeWpts].gameObject.activeSelf);
            Assert.False(entry.gameObject.activeSelf);
        }
    }
}
