using System;
using System.IO;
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
            EngineHost.Reset(DataFolder);
            Example.Scenes.RegisterAll();
        }

        protected static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Step(2);
        }

        protected static void Type(string command) { Example.Program.Run(command); }

        public void Dispose()
        {
            EngineHost.Reset();
            if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        }
    }
}
