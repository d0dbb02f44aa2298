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
            ForgetSingletons();
            EngineHost.Reset(DataFolder);
            Example.Scenes.RegisterAll();
        }

        protected static void Load(string scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Step(2);
        }

        protected static void Type(string command) { Example.Program.Run(command); }

        /// <summary>A new run of the game: the game's singletons (static fields of their own class) start empty.</summary>
        static void ForgetSingletons()
        {
            foreach (Type type in typeof(Player).Assembly.GetTypes())
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral) field.SetValue(null, null);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
        }
    }
}
