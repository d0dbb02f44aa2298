// The host's scenes and prefabs: what the engine would load from scene and prefab files, built with
// just the objects, components and inspector values that the game's scripts look up.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The scene the host loads first.</summary>
        public const string First = "TestFileWrite";

        public static void RegisterAll()
        {
            EngineHost.RegisterScene("TestFileWrite", TestFileWriteScene);
        }

        /// <summary>J5: an encrypted file written at Start from the text in testMsg; the writer waits inactive until the text is typed.</summary>
        static void TestFileWriteScene()
        {
            var writer = new GameObject("FileWriter");
            writer.AddComponent<TestFileWrite>();
            writer.SetActive(false);
        }
    }
}
