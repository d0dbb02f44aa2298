/*
 * Covers the start of the game: the title leading to the mission screen, the loading canvas shown
 * on the way back, settings kept across a Restart, and a toggle's own start leaving the saved
 * setting alone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests : HostScene
    {

        [Fact]
        public void TitleShowsAndPlayGoesOnToTheMissionScreen()
        {
            Load("TitleScreen");
            Assert.NotNull(GameObject.Find("TitlePanel"));

            Type("click PlayButton");

            Assert.Equal("MissionScreen", Active);
            EngineHost.RunFor(1f);
            // After the scene change the time scale is 1, so the game runs unpaused.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheLoadingScreenShowsWhileTheTitleLoads()
        {
            Load("MissionScreen");
            Type("click BackButton");

            // Going back does not switch scenes at once: a loading canvas with white text shows
            // while MissionScreen is still active. Six seconds later the title is active and the
            // canvas is hidden or its text faded out.
            GameObject canvas = GameObject.Find("LoadingCanvas(Clone)");
            Assert.NotNull(canvas);
            Assert.Equal(Color.white, canvas.GetComponentInChildren<Text>().color);
            Assert.Equal("MissionScreen", Active);

            EngineHost.RunFor(6f);
            Assert.Equal("TitleScreen", Active);
            Assert.False(canvas.activeSelf && canvas.GetComponentInChildren<Text>().color.a > 0f);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SettingsSurviveARestart()
        {
            Load("TitleScreen");
            Type("call LandingToggle isOn true");
            Type("call DetectQuality StartSample");
            EngineHost.RunFor(5f);
            Assert.Equal(8, QualitySettings.GetQualityLevel());
            StateKeeper.Instance.currentMusic++;

            // The sampled level of 8 is replaced by 2 before the restart, so reading 8 afterwards
            // shows the sampled level was saved and restored; the music index raised by one is
            // likewise expected to come back as Track2.
            QualitySettings.SetQualityLevel(2);
            Restart();
            Load("TitleScreen");

            Assert.True(GameObject.Find("LandingToggle").GetComponent<Toggle>().isOn);
            Assert.True(StateKeeper.Instance.landing);
            Assert.Equal(8, QualitySettings.GetQualityLevel());
            AudioSource music = GameObject.Find("MusicController").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal("Track2", music.clip.name);
        }

        [Fact]
        public void TheTogglesOwnStartDoesNotWriteTheSettingBack()
        {
            StateKeeper.Instance.landing = true;
            Load("TitleScreen");
            // The value set before the load is still true, so the toggle's start does not write
            // its own state; only the change made by the command does.
            Assert.True(StateKeeper.Instance.landing);
            Type("call LandingToggle isOn false");
            Assert.False(StateKeeper.Instance.landing);
        }
    }
}
