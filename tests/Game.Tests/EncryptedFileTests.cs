/*
 * Checks encrypted file storage: the TestFileWrite scene saves typed text under a passphrase
 * derived from the device name, and FileUtils round-trips it, rejects a wrong passphrase and cuts
 * the file to the new text on overwrite.
 */
using UnityEngine;
using WeldaNo;
using Xunit;

namespace Game.Tests
{
    public class EncryptedFileTests : HostScene
    {
        /// <summary>
        /// This must equal the passphrase the scene uses, since reading testfile1.dat with it has
        /// to return the typed text.
        /// </summary>
        static string Passphrase { get { return "testpassphrase" + SystemInfo.deviceName; } }

        [Fact]
        public void TestFileWriteSavesTheTypedTextThatOnlyItsPassphraseReadsBack()
        {
            Load("TestFileWrite");
            Type("call FileWriter testMsg a secret: 42");
            Type("call FileWriter SetActive true");

            var files = new FileUtils();
            Assert.Equal("a secret: 42", files.LoadFromFileEncrypted("testfile1.dat", Passphrase));
            Assert.NotEqual("a secret: 42", files.LoadFromFile("testfile1.dat"));

            Assert.Null(files.LoadFromFileEncrypted("testfile1.dat", "wrong" + Passphrase));
            Assert.Contains(EngineHost.Log, l => l.StartsWith("Error: LoadFromFileEncrypted"));
        }

        [Fact]
        public void AShorterTextSavedOverALongerOneReadsBackWhole()
        {
            var files = new FileUtils();
            // Writing 500 characters and then five checks that nothing of the longer content is
            // left behind to spoil the shorter read.
            Assert.True(files.SaveEncryptedToFile("f.dat", new string('x', 500), "p"));
            Assert.True(files.SaveEncryptedToFile("f.dat", "short", "p"));
            Assert.Equal("short", files.LoadFromFileEncrypted("f.dat", "p"));
            Assert.Null(files.LoadFromFileEncrypted("missing.dat", "p"));
        }
    }
}
