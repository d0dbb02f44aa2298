/*
 * Drives the MissionScreen scene through typed commands and checks what its campaign list, globe
 * dialog and rental flow show and choose. Saved progress is written straight to PlayerPrefs under
 * per-mission keys, coins come from WeldaNoIAP, and a choice lands in Player.Instance, whose
 * NextMissionID and CurrentCampaignID the tests read. Choosing from the list takes two clicks on
 * the same item, and an opened mission reaches HangarScreen only after some seconds of run time.
 * Each test starts from the empty engine that HostScene builds.
 */
using System.Linq;
using MELVOLIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Mission selection on the host's MissionScreen (J6-J9).</summary>
    public class MissionScreenTests : HostScene
    {

        /// <summary>Saved progress: the first mission (a free flight) flown with rank 2 in 83.5 s.</summary>
        static void FirstMissionFlown()
        {
            // These entries take effect when a campaign's list is built, which is why one test can
            // write them after loading but before clicking a campaign.
            PlayerPrefs.SetInt("0mdone1", 1);
            PlayerPrefs.SetInt("0mrank1", 2);
            PlayerPrefs.SetFloat("0mtime1", 83.5f);
        }

        /// <summary>
        /// Reads the children of the layout's content on each call, so index 0 is the first mission
        /// shown and a call after a reload sees the list as it is then.
        /// </summary>
        static GameObject[] Items()
        {
            Transform content = Object.FindObjectOfType<UIListHorizontalLayout>().content;
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject).ToArray();
        }

        /// <summary>
        /// Both helpers look up a direct child by name; a missing child makes GetComponent or
        /// gameObject fail on null and the test fails.
        /// </summary>
        static string Text(GameObject item, string child) { return item.transform.Find(child).GetComponent<Text>().text; }
        static bool Shown(GameObject item, string child) { return item.transform.Find(child).gameObject.activeSelf; }
        /// <summary>
        /// The first click only selects the item and the second opens it; the renting test shows
        /// that the coins stay the same after one click.
        /// </summary>
        static void Choose(int item) { Type("click MissionItem#" + item); Type("click MissionItem#" + item); }

        [Fact]
        public void ACampaignListsItsMissionsAndAnAvailableOneLeadsToTheHangar()
        {
            // Mission 1 saved as flown gives item 0 its time and rank badge and makes item 1
            // available, while item 2 stays locked.
            FirstMissionFlown();
            Load("MissionScreen");
            Type("click Campaign0");

            GameObject[] items = Items();
            Assert.Equal(new[] { "Dawn Patrol", "Harbor Defense", "Iron Convoy", "Carrier Strike" }, items.Select(i => Text(i, "Title")));
            // 83.5 s is shown as 01 minute, 23 seconds and 50 hundredths.
            Assert.Equal("Best time: 01:23.50", Text(items[0], "Progress"));
            Assert.Equal("Rank2", items[0].GetComponent<MissionLayoutListItem>().badgeImg.sprite.name);
            Assert.Equal("Medium", Text(items[1], "Progress"));
            Assert.Equal("Reward: $1,500", Text(items[1], "Reward"));
            Assert.Equal(Localization.GlobalStr("MAP_MISS_LOCK"), Text(items[2], "Progress"));
            Assert.True(items[2].GetComponent<MissionLayoutListItem>().lockedImg.enabled);
            // Item 3 is a coin mission not yet rented, so it shows its rent price of 2 and the
            // RentTag.
            Assert.Equal("Rent:  2", Text(items[3], "Progress"));
            Assert.True(Shown(items[3], "RentTag"));

            // Choosing the locked item 2 leaves NextMissionID at its default of 0. Item index i
            // holds mission i + 1 in this campaign, so Choose(1) sets it to 2.
            Choose(2);
            Assert.Equal(0, Player.Instance.NextMissionID);
            Choose(1);
            Assert.Equal(2, Player.Instance.NextMissionID);
            Assert.Equal("PACIFIC", Player.Instance.CurrentCampaignID);
            // Six seconds let the scene change finish before the hangar's briefing is read.
            EngineHost.RunFor(6f);
            Assert.Equal("HangarScreen", Active);
            Assert.Equal("Harbor Defense", GameObject.Find("Briefing").GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void ATouchedGlobeMarkerShowsItsDialogAndChoosesTheMission()
        {
            FirstMissionFlown();
            Load("MissionScreen");
            Type("click Campaign0");
            // The run time before the touch lets the globe view come up; the touch at 640,360 is
            // expected to land on the first mission's marker.
            EngineHost.RunFor(2f);

            Type("touch 640 360");
            Assert.Equal("Dawn Patrol", Example.Program.Find("Dialog").GetComponentInChildren<Text>().text);
            // NextMission and PreviousMission only step through the dialog; after stepping back,
            // ChooseButton picks Dawn Patrol, so NextMissionID becomes 1.
            Type("click NextMission");
            Assert.Equal("Harbor Defense", Example.Program.Find("Dialog").GetComponentInChildren<Text>().text);
            Type("click PreviousMission");
            Type("click ChooseButton");
            EngineHost.RunFor(2f);

            Assert.Equal("HangarScreen", Active);
            Assert.Equal(1, Player.Instance.NextMissionID);
        }

        [Fact]
        public void AGlobeMarkerOfAnUnboughtCoinMissionIsRentedWhenChosenOrRefused()
        {
            // With no progress saved, Campaign1's first marker is a coin mission that costs 4
            // coins to rent.
            Load("MissionScreen");
            Type("click Campaign1");
            EngineHost.RunFor(2f);
            Type("touch 640 360");
            Assert.Equal("Polar Watch", Example.Program.Find("Dialog").GetComponentInChildren<Text>().text);

            // With the starting 3 coins the choice is refused: the coin sound plays, the scene
            // stays, and no coins are taken.
            Type("click ChooseButton");
            Assert.True(GameObject.Find("Coins").GetComponent<AudioSource>().isPlaying);
            EngineHost.RunFor(2f);
            Assert.Equal("MissionScreen", Active);
            Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());

            // One more coin makes 4, exactly the rent, so choosing again leaves 0 coins, marks the
            // mission rented and opens mission 5.
            WeldaNoIAP.Instance.GiveCoins(1);
            Type("click ChooseButton");
            Assert.Equal(0, WeldaNoIAP.Instance.GetCoinAmount());
            Assert.True(MissionRental.Instance.IsMissionRented(Player.Instance.SelectedMission));
            EngineHost.RunFor(2f);
            Assert.Equal("HangarScreen", Active);
            Assert.Equal(5, Player.Instance.NextMissionID);
        }

        [Fact]
        public void AMissionWonWithTheTopRankIsListedWithItsBadgeAndTimeAfterARestart()
        {
            // Played directly, the mission scene flies the first mission, chosen as the mission screen would.
            StateKeeper.Instance.MMControl = MovementManagerControls.GamePad;
            Load("LoadingScreen");
            // Fifteen seconds after the jet and bunker fall let the mission end and the score
            // window show its top-rank badge.
            GunTheJetAndFireAtTheBunker();
            EngineHost.RunFor(15f);
            Assert.Equal("Rank4", Obj("ScoreWindow/Badge").GetComponent<Image>().sprite.name);

            // Restart quits the engine, which saves PlayerPrefs, and starts again on the same data
            // folder, so the rank and time read back come from disk rather than memory.
            Restart();
            Load("MissionScreen");
            Type("click Campaign0");
            Assert.Equal("Rank4", Items()[0].GetComponent<MissionLayoutListItem>().badgeImg.sprite.name);
            // Only the prefix is fixed: the flown time must be under one minute.
            Assert.StartsWith("Best time: 00:", Text(Items()[0], "Progress"));
        }

        [Fact]
        public void RentingTakesTheCoinsAndPlaysForTheRentalDuration()
        {
            Load("MissionScreen");
            // A new player is given 3 coins once the mission screen loads.
            Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());
            FirstMissionFlown();
            Type("click Campaign0");
            Type("click MissionItem#3");
            Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());
            // The second click rents the fourth mission for 2 coins: 3 becomes 1 and NextMissionID
            // becomes 4.
            Type("click MissionItem#3");
            Assert.Equal(1, WeldaNoIAP.Instance.GetCoinAmount());
            Assert.Equal(4, Player.Instance.NextMissionID);
            EngineHost.RunFor(6f);
            Assert.Equal("HangarScreen", Active);

            Load("MissionScreen");
            Type("click Campaign0");
            Assert.True(Shown(Items()[3], "RentedTag"));
            Assert.Equal("Medium", Text(Items()[3], "Progress"));
            // SelectedMission still holds the mission rented above. Each RentalTick uses up part
            // of the rental; the first tick keeps it rented and the second ends it, so this rental
            // lasts two ticks.
            Mission rented = Player.Instance.SelectedMission;
            MissionRental.Instance.RentalTick(rented);
            Assert.True(MissionRental.Instance.IsMissionRented(rented));
            MissionRental.Instance.RentalTick(rented);
            Assert.False(MissionRental.Instance.IsMissionRented(rented));

            Load("MissionScreen");
            Type("click Campaign0");
            // With the rental over and 1 coin against a rent of 2, the choice is refused with the
            // coin sound and the scene stays.
            Choose(3);
            Assert.Equal(1, WeldaNoIAP.Instance.GetCoinAmount());
            Assert.True(GameObject.Find("Coins").GetComponent<AudioSource>().isPlaying);
            EngineHost.RunFor(3f);
            Assert.Equal("MissionScreen", Active);
        }

        [Fact]
        public void UnlockingAPaidCampaignAnswersUnpaidAndLeavesTheList()
        {
            Load("MissionScreen");
            Type("click Campaign1");
            // Campaign1 is paid and not bought, so the rental banner shows.
            Assert.True(GameObject.Find("RentalBanner").activeSelf);
            GameObject[] before = Items();

            // The unpaid unlock closes the waiting panel again, keeps the very same item objects
            // in the list, leaves the first item asking a rent of 4, and logs that campaign_arctic
            // was not paid.
            Type("click UnlockAllButton");

            Assert.False(Example.Program.Find("WaitingPanel").activeSelf);
            Assert.Equal(before, Items());
            Assert.Equal("Rent:  4", Text(Items()[0], "Progress"));
            Assert.Contains(EngineHost.Log, l => l.Contains("purchase of campaign_arctic not paid"));
        }

        [Fact]
        public void LockedEntriesAreDeniedUntilTheirPrerequisitesArePassed()
        {
            Load("MissionScreen");
            Type("click Campaign0");
            Choose(1);
            // Mission 2 needs mission 1 flown; without it the choice is ignored and no message
            // window opens.
            Assert.Equal(0, Player.Instance.NextMissionID);
            Assert.False(Example.Program.Find("MessageWindow").activeSelf);
            Type("click CampaignsButton");
            Type("click Campaign1");
            // Campaign1's item 1 is not playable yet, and choosing it opens the message window
            // with the Coming soon title instead.
            Choose(1);
            Assert.Equal("Coming soon", Example.Program.Find("MessageWindow/Title").GetComponent<Text>().text);
            Assert.True(Example.Program.Find("MessageWindow").activeSelf);

            // A skipped prerequisite counts as passed; the mission cheat opens every prerequisite but not what is coming soon.
            PlayerPrefs.SetInt("0mdone1", 1);
            PlayerPrefs.SetInt("0mskip2", 1);
            Load("MissionScreen");
            Type("click Campaign0");
            // With mission 1 done and mission 2 skipped, item 2 opens and shows its difficulty.
            Assert.Equal("Hard", Text(Items()[2], "Progress"));
            // The cheat is set before the load so the next list build sees it.
            StateKeeper.Instance.CheatMissions = true;
            Load("MissionScreen");
            Type("click Campaign1");
            Assert.Equal("Coming soon", Text(Items()[1], "Progress"));
        }

        [Fact]
        public void ABoughtCampaignPlaysItsPaidMissionsWithoutRenting()
        {
            // GrantForTest marks the campaign product owned; the finally clears it even when an
            // assertion fails.
            WeldaNoIAP.GrantForTest("campaign_arctic");
            try
            {
                Load("MissionScreen");
                Type("click Campaign1");
                Assert.False(Example.Program.Find("RentalBanner").activeSelf);
                // Once the campaign is bought the banner hides, item 0 shows its difficulty
                // instead of a rent price, and choosing it opens mission 5 while the 3 coins stay
                // untouched.
                Assert.Equal("Hard", Text(Items()[0], "Progress"));
                Choose(0);
                Assert.Equal(5, Player.Instance.NextMissionID);
                Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());
            }
            finally { WeldaNoIAP.ClearAll(); }
        }
    }
}
