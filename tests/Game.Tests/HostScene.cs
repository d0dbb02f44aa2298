using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty engine with its own save folder, then loads one of the host's scenes.</summary>
    public abstract class HostScene : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected HostScene()
        {
            // Offline unless a test points the connection check at something on this machine.
            Environment.SetEnvironmentVariable("CONNECTION_CHECK_URL", new Uri(Path.Combine(DataFolder, "offline")).AbsoluteUri);
            WeldaNoIAP.ClearAll();
            GoogleMobileAds.Api.RewardBasedVideoAd.ResetForTest();
            ForgetSingletons();
            EngineHost.Reset(DataFolder);
            Example.Scenes.RegisterAll();
        }

        /// <summary>The game quits (PlayerPrefs saved) and starts again with the same saved data.</summary>
        protected void Restart()
        {
            EngineHost.Quit();
            ForgetSingletons();
            EngineHost.Reset(DataFolder);
            Example.Scenes.RegisterAll();
        }

        protected static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Step(2);
        }

        /// <summary>The mission chosen on the mission screen (with its campaign), flown with the gamepad (no tilt calibration).</summary>
        protected static void ChooseMission(int mission)
        {
            Player.Instance.CurrentCampaignID = mission < 5 ? "PACIFIC" : "ARCTIC";
            Player.Instance.NextMissionID = mission;
            StateKeeper.Instance.MMControl = MovementManagerControls.GamePad;
        }

        /// <summary>In mission 1: the gun downs the jet ahead, then a missile leaves for the locked bunker.</summary>
        protected static void GunTheJetAndFireAtTheBunker()
        {
            EngineHost.RunFor(2.5f);
            Type("call Player StartShooting");
            EngineHost.RunFor(3f);
            Type("call Player StopShooting");
            Type("click FireButton");
        }

        protected static void Type(string command) { Example.Program.Run(command); }

        protected static string Active { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
        protected static GameObject Obj(string name) { return Example.Program.Find(name); }
        /// <summary>The text of the Text on that object.</summary>
        protected static string Shown(string name) { return Obj(name).GetComponent<UnityEngine.UI.Text>().text; }

        /// <summary>A new run of the game: the game's static fields (singletons, session flags) start at their defaults.</summary>
        static void ForgetSingletons()
        {
            foreach (Type type in typeof(Player).Assembly.GetTypes())
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsInitOnly && !field.IsLiteral && !type.ContainsGenericParameters)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("CONNECTION_CHECK_URL", null);
            EngineHost.Reset();
            if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        }
    }
}
