/*
 * Plays mission endings through the host. Each test picks a mission, loads the mission scene,
 * forces an outcome by damage, waiting or input, and then checks the score window, saved progress,
 * coins and the active scene. Time moves only through EngineHost.RunFor, so each wait decides what
 * has appeared when the next assertion runs. Later steps in a test build on the state earlier
 * steps left, so the steps cannot be reordered freely.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>J18-J20: the end of a mission (won, lost, retry) and the pause menu, in the mission scene.</summary>
    public class EndTests : HostScene
    {

        /// <summary>The mission chosen on the mission screen, flown for 3 s.</summary>
        static void Fly(int mission)
        {
            ChooseMission(mission);
            Load("LoadingScreen");
            EngineHost.RunFor(3f);
        }

        static void DestroyEveryTarget()
        {
            // Each object holding a DamageReceiver is sent ApplyDamage 100000 by message, so every
            // target goes down in the same frame without any combat.
            foreach (DamageReceiver enemy in Object.FindObjectsOfType<DamageReceiver>())
                enemy.gameObject.SendMessage("ApplyDamage", 100000f);
        }

        [Fact]
        public void DestroyingEveryTargetWinsSavesTheResultShowsTheUnlockedMissionsAndGoesBack()
        {
            Fly(1);
            DestroyEveryTarget();
            EngineHost.RunFor(9f);

            Assert.Equal("Mission completed", Shown("ScoreWindow/Title"));
            Assert.Equal("$" + Player.Instance.score.ToString("N2"), Shown("ScoreWindow/Value"));
            Assert.True(Player.Instance.score > 0);
            Assert.True(Player.Instance.IsMissionCompleted(1));
            // A full win on mission 1 gives rank 4, and the completed count of 1 shows that this
            // first win was saved.
            Assert.Equal(4, Player.Instance.MissionRank(1));
            Assert.Equal(1, Player.Instance.MissionsCompleted);

            Type("click CloseButton");
            Assert.Equal("Harbor Defense", Shown("NewMissionWindow/Content/Message"));
            Assert.Equal("New mission unlocked!", Shown("NewMissionWindow/Content/Title"));
            // Ok clicked at once leaves the same message up. Only after 1.5 s does the next click
            // move on, to Carrier Strike, so each message needs time before Ok advances.
            Type("click OkButton");
            Assert.Equal("Harbor Defense", Shown("NewMissionWindow/Content/Message"));
            EngineHost.RunFor(1.5f);
            Type("click OkButton");
            Assert.Equal("Carrier Strike", Shown("NewMissionWindow/Content/Message"));
            EngineHost.RunFor(1.5f);
            Type("click OkButton");
            EngineHost.RunFor(6f);
            Assert.Equal("MissionScreen", Active);
        }

        [Fact]
        public void WithTheLandingOptionAWinGoesOnToTheLandingWithAShareOfTheReward()
        {
            // This turns on the landing option and calls NewMissionMsgPlayed for missions 2 and 4,
            // so Close should not stop at the unlock messages the test above clicks through.
            StateKeeper.Instance.landing = true;
            Player.Instance.NewMissionMsgPlayed(2);
            Player.Instance.NewMissionMsgPlayed(4);
            Fly(1);
            DestroyEveryTarget();
            EngineHost.RunFor(9f);
            int reward = Player.Instance.ReceivedMoneyOnLastMission;
            Type("click CloseButton");
            EngineHost.RunFor(6f);

            Assert.Equal("LandingCarrier1", Active);
            // The landing starts with 30% of the mission reward, truncated by the int cast: a
            // reward of 1234 gives (int)370.2 = 370.
            Assert.Equal((int)(reward * 0.3f), LandingManager.Instance.GetCurrentScore());
        }

        [Fact]
        public void PassThroughStartsALandingPracticeForTheAirplanesKindOfLanding()
        {
            // The airplane ID decides which landing scene PassThrough loads; ID 1 leads to the
            // airport one.
            Player.Instance.AirplaneID = 1;
            Load("PassThrough");
            EngineHost.RunFor(6f);

            Assert.Equal("LandingAirport1", Active);
            Assert.Equal("Landing practice", Player.Instance.CurrentMission.name);
            Assert.Equal(9000, LandingManager.Instance.GetCurrentScore());
            Assert.Equal("medium", LandingManager.Instance.GetDifficultyAsString());
        }

        [Fact]
        public void ShotDownTheRetryOfferContinuesForCoinsOrGivesUp()
        {
            // Three coins against a continue cost of 2: the first continue leaves 1 coin, which is
            // too few for the second, so the second offer has to stay open.
            WeldaNoIAP.Instance.GiveCoins(3);
            Fly(3);
            Type("call PlayerAirplane ApplyDamage 1000");
            EngineHost.RunFor(1f);
            Assert.True(Obj("IngameRetryCoins/Panel").activeSelf);
            Assert.Equal("3", Shown("IngameRetryCoins/Panel/Coins"));
            Assert.Equal("2", Shown("ContinueCost"));

            Type("click ContinueButton");
            Assert.False(Obj("IngameRetryCoins/Panel").activeSelf);
            Assert.Equal(1, WeldaNoIAP.Instance.GetCoinAmount());
            // A continue restores life to 100 and unpauses the game. Three seconds later the
            // mission is still running.
            Assert.Equal(100f, AirplaneMotion.Instance.life);
            Assert.Equal(1f, Time.timeScale);
            EngineHost.RunFor(3f);
            Assert.False(GameController.Instance.MissionEnded);

            Type("call PlayerAirplane ApplyDamage 1000");
            EngineHost.RunFor(1f);
            Type("click ContinueButton");
            Assert.True(Obj("IngameRetryCoins/Panel").activeSelf, "one coin does not pay a continue");
            Assert.Equal(1, WeldaNoIAP.Instance.GetCoinAmount());
            // RetryButton goes to billing, which answers unpaid here, so the panel stays and only
            // GiveUp is left.
            Type("click RetryButton");
            Assert.True(Obj("IngameRetryCoins/Panel").activeSelf, "billing answers unpaid");

            Type("click GiveUpButton");
            EngineHost.RunFor(6f);
            Assert.Equal("MissionScreen", Active);
            Assert.False(Player.Instance.IsMissionCompleted(3));
            // Giving up counts as a failure: mission 3 stays incomplete and the streak of failed
            // missions reads 1.
            Assert.Equal(1, GameEventsManager.Instance.ConsecutiveMissionsFailed);
        }

        [Fact]
        public void ShotDownDuringABannerHidesItAndAfterTheContinueTheNextKillShowsItAgain()
        {
            // Two coins pay for exactly one continue. The gun kill shows the banner, being shot
            // down hides it, and after the continue the missile kill has to show it again with the
            // kill balance at 2/2.
            WeldaNoIAP.Instance.GiveCoins(2);
            Fly(1);
            Type("call Player StartShooting");
            EngineHost.RunFor(3f);
            Type("call Player StopShooting");
            Assert.True(Obj("TargetDestroyedBanner").activeSelf);

            Type("call PlayerAirplane ApplyDamage 1000");
            EngineHost.RunFor(1f);
            Assert.False(Obj("TargetDestroyedBanner").activeSelf);
            Type("click ContinueButton");
            EngineHost.RunFor(1f);
            Type("click FireButton");
            EngineHost.RunFor(7f);
            Assert.Equal("2/2", MissionManager.Instance.CurrentMission.KillsBalance);
            Assert.True(Obj("TargetDestroyedBanner").activeSelf);
        }

        [Fact]
        public void BombersDestroyingTheDefendTargetLeavingTheAreaOrRunningOutOfTimeFailsTheMission()
        {
            // Three failures, each in a fresh Fly: bombers burn the harbor in mission 2, then the
            // plane leaves the area in mission 3, then the mission 3 countdown runs out.
            Fly(2);
            EngineHost.RunFor(27f);
            Assert.Equal("The harbor is burning, we lost it!", Shown("RadioText"));
            EngineHost.RunFor(5f);
            Assert.Equal("Mission failed", Shown("ScoreWindow/Title"));
            Assert.True(Player.Instance.CurrentMission.failedToDefendTarget);
            Assert.False(Player.Instance.IsMissionCompleted(2));
            Type("click CloseButton");
            EngineHost.RunFor(6f);
            Assert.Equal("MissionScreen", Active);

            Fly(3);
            // Full up elevator for 1.2 s and then neutral takes the plane out of the area; the log
            // shows Started alert before the mission fails.
            Type("axis Vertical 1");
            EngineHost.RunFor(1.2f);
            Type("axis Vertical 0");
            EngineHost.RunFor(16f);
            Assert.Contains("Started alert", EngineHost.Log);
            Assert.Equal("Mission failed", Shown("ScoreWindow/Title"));

            Fly(3);
            // At 25.5 s one second is left; only the first five characters, mm:ss, are compared.
            // Two more seconds end the mission as failed.
            EngineHost.RunFor(25.5f);
            Assert.Equal("00:01", Shown("TimeCountDown/Time").Substring(0, 5));
            EngineHost.RunFor(2f);
            Assert.Equal("Mission failed", Shown("ScoreWindow/Title"));
            Assert.False(Player.Instance.CurrentMission.success);
        }

        [Fact]
        public void EscapePausesAndTheMenuResumesSwitchesControlsAndQuitsAfterConfirming()
        {
            Fly(1);
            // Escape sets the time scale to 0 and opens the menu, and Resume sets it back to 1.
            Type("key Escape");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Obj("InGameMenu").activeSelf);
            Type("click ResumeButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Obj("InGameMenu").activeSelf);

            Type("key Escape");
            Type("click OptionsButton");
            // The control choice is stored in StateKeeper and shown in the options label.
            Type("click TouchPadButton");
            Assert.Equal(MovementManagerControls.TouchPad, StateKeeper.Instance.MMControl);
            Assert.Equal("TouchPad", Shown("InGameOptions/Control"));
            Type("click BackButton");
            Assert.True(Obj("InGameMenu").activeSelf);

            Type("click QuitButton");
            Assert.Equal("Are you sure?", Shown("ConfirmDialog/Message"));
            // No on the quit question goes back to the menu, and the mission scene stays loaded.
            Type("click NoButton");
            Assert.True(Obj("InGameMenu").activeSelf);
            Assert.Equal("LoadingScreen", Active);
            Type("click QuitButton");
            Type("click YesButton");
            EngineHost.RunFor(6f);
            Assert.Equal("MissionScreen", Active);

            Fly(3);
            Type("key Escape");
            Type("click QuitButton");
            Type("click YesButton");
            EngineHost.RunFor(6f);
            Assert.Equal("TitleScreen", Active);
        }

        [Fact]
        public void GoingToTheBackgroundPausesTheMissionUntilResumed()
        {
            Fly(1);
            // Going to the background pauses and shows the same menu as Escape. Here play resumes
            // through a Resume click after background off.
            Type("background on");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Obj("InGameMenu").activeSelf);
            Type("background off");
            Type("click ResumeButton");
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
