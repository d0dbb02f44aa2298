using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace Game.Tests
{
    public class EndScratchTests : HostScene
    {
        readonly ITestOutputHelper o;
        public EndScratchTests(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Scratch()
        {
            Player.Instance.CurrentCampaignID = "PACIFIC";
            Player.Instance.NextMissionID = 1;
            StateKeeper.Instance.MMControl = MovementManagerControls.GamePad;
            Load("LoadingScreen");
            EngineHost.RunFor(3f);
            foreach (var d in GameObject.FindObjectsOfType<DamageReceiver>()) { o.WriteLine("dr " + d.name); d.gameObject.SendMessage("ApplyDamage", 100000f); }
            EngineHost.RunFor(10f);
            Type("show ScoreWindow");
            Type("click CloseButton");
            EngineHost.RunFor(2f);
            o.WriteLine("score " + Player.Instance.score + " done1 " + Player.Instance.IsMissionCompleted(1) + " rank " + Player.Instance.MissionRank(1));
            o.WriteLine("t1 " + Example.Program.Find("NewMissionWindow/Content/Message").GetComponent<UnityEngine.UI.Text>().text + Example.Program.Find("NewMissionWindow/Content").activeInHierarchy);
            Type("click OkButton");
            EngineHost.RunFor(2f);
            o.WriteLine("t2 " + Example.Program.Find("NewMissionWindow/Content/Message").GetComponent<UnityEngine.UI.Text>().text + Example.Program.Find("NewMissionWindow/Content").activeInHierarchy);
            Type("click OkButton");
            EngineHost.RunFor(6f);
            o.WriteLine(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (var l in EngineHost.Log) o.WriteLine(l);
        }
    }
}
