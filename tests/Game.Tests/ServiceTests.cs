/*
 * Exercises remote config, ads, coins and the store through scenes and through the Firebase, ad
 * and WeldaNoIAP calls. Remote config is read from a JSON file named by REMOTE_CONFIG_FILE and the
 * online state from the URL in CONNECTION_CHECK_URL, both set for each test and cleared in
 * Dispose. SDK work runs as real tasks, so Until keeps stepping frames and sleeping until a log
 * line or a text appears, for up to ten seconds. Checks read EngineHost.Log for what the ad and
 * purchase code reports, and scene objects for what the player sees.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AD;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Remote config, ads, coins and the store (J25-J28).</summary>
    public class ServiceTests : HostScene
    {
        static string TextOf(string name) { return Obj(name).GetComponent<Text>().text; }

        /// <summary>The remote config file the Firebase stand-in serves for this test.</summary>
        void Remote(string json)
        {
            // The file first holds {} and is fetched and activated; only then is it replaced by
            // the requested JSON, so the values come in through the scene's own fetch. A null json
            // deletes the file, so that fetch fails.
            string file = Path.Combine(DataFolder, "remote.json");
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(file, "{}");
            Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", file);
            FirebaseRemoteConfig.FetchAsync().Wait();   // the last run's active values are forgotten
            FirebaseRemoteConfig.ActivateFetched();
            if (json == null) File.Delete(file); else File.WriteAllText(file, json);
        }

        /// <summary>Online: the connection check reads a file on this machine; offline: a closed local port.</summary>
        void Online(bool online)
        {
            string file = Path.Combine(DataFolder, "online.txt");
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(file, "ok");
            Environment.SetEnvironmentVariable("CONNECTION_CHECK_URL", online ? new Uri(file).AbsoluteUri : "http://localhost:1/");
            // RepeatCheck is called so the changed address is checked again right away.
            ConnectionChecker.Instance.RepeatCheck();
        }

        /// <summary>Frames run (and real time passes, for the SDK tasks) until the condition holds.</summary>
        static void Until(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Each pass sleeps 5 ms so background tasks can progress, then steps one frame. After
            // 10 s of wall time the loop stops, and the final Assert fails if the condition is
            // still false.
            while (!condition() && clock.Elapsed.TotalSeconds < 10) { Thread.Sleep(5); EngineHost.Step(); }
            Assert.True(condition());
        }

        /// <summary>
        /// The log is locked while it is scanned, because lines can arrive from SDK task threads.
        /// </summary>
        static bool Logged(string text) { lock (EngineHost.Log) return EngineHost.Log.Any(l => l.Contains(text)); }

        public ServiceTests()
        {
            // Each test begins with an empty remote config, so values from an earlier test in the
            // same process are gone before any scene loads.
            Remote("{}");
        }

        public override void Dispose()
        {
            // The variable is cleared before the base Dispose deletes the data folder that holds
            // the file.
            Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
            base.Dispose();
        }

        // J27 remote config

        [Fact]
        public void RemoteValuesReachTheGameAndTrueKeysFireTheirEvents()
        {
            Remote("{\"title_news\": true, \"count\": 7, \"pilot\": \"Ace\"}");
            Load("TitleScreen");
            // The scene's fetch is done once "Fetched configs" is logged; title_news being true
            // shows NewsLabel after two more seconds.
            Until(() => Logged("Fetched configs"));

            Assert.True(RemoteConfigManager.GetBool("title_news", false));
            Assert.Equal(7, RemoteConfigManager.GetInt("count", 0));
            Assert.Equal("Ace", RemoteConfigManager.GetString("pilot", "none"));
            // A key absent from the JSON returns the default passed in.
            Assert.Equal("none", RemoteConfigManager.GetString("missing", "none"));
            EngineHost.RunFor(2f);
            Assert.True(Obj("NewsLabel").activeInHierarchy);
        }

        [Fact]
        public void AFailedFetchLeavesTheDefaults()
        {
            // With the file gone the fetch fails but still logs Fetched configs, each getter
            // returns whatever default it is given, and NewsLabel stays hidden.
            Remote(null);
            Load("TitleScreen");
            Until(() => Logged("Fetched configs"));
            EngineHost.RunFor(2f);

            Assert.True(RemoteConfigManager.GetBool("title_news", true));
            Assert.Equal(5, RemoteConfigManager.GetInt("count", 5));
            Assert.False(Obj("NewsLabel").activeInHierarchy);
        }

        // J28 ads

        [Fact]
        public void TheNativeAdButtonAndBoardFillTheirTexts()
        {
            Load("TitleScreen");
            // The native ad fills in the background; after the headline shows, two more seconds
            // let the body, button text, icon and board fill. The board's TextMesh text is trimmed
            // before it is compared.
            Until(() => TextOf("NativeAdButton/Headline") != "");
            EngineHost.RunFor(2f);

            Assert.Equal("Ad body", TextOf("NativeAdButton/Body"));
            Assert.Equal("Install", TextOf("NativeAdButton/CallToAction"));
            Assert.NotNull(Obj("NativeAdButton/Icon").GetComponent<Image>().sprite);
            Assert.Equal("Ad headline", Obj("NativeAdBoard/Headline").GetComponent<TextMesh>().text.Trim());
            Assert.True(Obj("NativeAdBoard/Picture").activeSelf);
        }

        [Fact]
        public void NativeAdSpotsWithAnEmptySlotOrTheirOwnManagerFillWithoutErrors()
        {
            // The badge and the board fill separately; the test needs both to get text and no
            // NullReferenceException in the log.
            Load("TitleScreen");
            Until(() => TextOf("NativeAdBadge/Headline") != "");
            Until(() => Obj("NativeAdBoard/Headline").GetComponent<TextMesh>().text != "");
            Assert.False(Logged("NullReferenceException"));
        }

        [Fact]
        public void BannersStayUpUntilHiddenAndANoAdsOwnerSeesNoAds()
        {
            Load("TitleScreen");
            var banner = new AdInfo { type = AdInfo.AdType.Banner, androidAdUnit = "b1" };
            // Showing the same banner twice logs only one shown line, and hiding it logs the ad
            // unit id.
            AD.Singleton.instance.Show(banner);
            AD.Singleton.instance.Show(banner);
            AD.Singleton.instance.Hide(banner);
            Assert.Single(EngineHost.Log, l => l.Contains("banner shown (b1)"));
            Assert.True(Logged("banner hidden (b1)"));

            // Owning the no-ads item stops the interstitial from showing and, a few seconds later,
            // leaves the native board inactive.
            WeldaNoIAP.GrantForTest(WeldaNoIAP.NoAdsItemId);
            AD.Singleton.instance.Show(new AdInfo { type = AdInfo.AdType.Interstitial, androidAdUnit = "i1" });
            Assert.True(Logged("no-ads owner, Interstitial not shown"));
            EngineHost.RunFor(3f);
            Assert.False(Obj("NativeAdBoard").activeSelf);
        }

        /// <summary>The first mission, flown with the gamepad into the ground.</summary>
        static void DiveIntoTheGround()
        {
            ChooseMission(1);
            Load("LoadingScreen");
            // Holding the stick at -1 for 1.5 s and then centring it should end in a crash logged
            // within the next 4 s.
            Type("axis Vertical -1");
            EngineHost.RunFor(1.5f);
            Type("axis Vertical 0");
            EngineHost.RunFor(4f);
            Assert.True(Logged("Player airplane destroyed"));
        }

        [Fact]
        public void ShotDownTheEndInterstitialShowsOnlyWhenTheRemoteSwitchAllowsIt()
        {
            // With the switch off, being shot down shows no interstitial. The file is then
            // rewritten and fetched and activated directly, not through a scene, so the second
            // dive sees the switch on and shows the end interstitial for that unit, with no banner
            // shown for an empty unit id.
            Remote("{\"show_death_interstitial\": false}");
            Load("TitleScreen");
            Until(() => Logged("Fetched configs"));
            DiveIntoTheGround();
            Assert.False(Logged("Interstitial shown"));

            File.WriteAllText(Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE"), "{\"show_death_interstitial\": true}");
            FirebaseRemoteConfig.FetchAsync().Wait();
            FirebaseRemoteConfig.ActivateFetched();
            DiveIntoTheGround();
            Assert.True(Logged("Interstitial shown and closed (android-test-end-interstitial)"));
            Assert.False(Logged("banner shown ()"));
        }

        // J25 coins

        /// <summary>The title starts the ads; then the mission screen shows the coins.</summary>
        static void ToMissionScreen()
        {
            Load("TitleScreen");
            // A second of run time after each load lets its start-up finish before the next step
            // or check.
            EngineHost.RunFor(1f);
            Load("MissionScreen");
            EngineHost.RunFor(1f);
        }

        [Fact]
        public void ANewPlayerGetsThreeCoinsOnceAndARewardedVideoAddsOne()
        {
            Online(true);
            ToMissionScreen();
            // A new player starts with 3 coins.
            Assert.Equal("3", TextOf("CoinsText"));

            Type("click Campaign1");
            Type("click MissionItem#0");
            // The rental costs 4 coins and the player has 3, so it is refused and the counter
            // turns red for about a second before it is white again.
            Type("click MissionItem#0");   // a rental for 4 coins
            Assert.Equal(Color.red, Obj("CoinsText").GetComponent<Text>().color);
            EngineHost.RunFor(1f);
            Assert.Equal(Color.white, Obj("CoinsText").GetComponent<Text>().color);

            // The rewarded video pays its default of 1 coin; after the reload the counter still
            // shows 4, so the starting coins are not given twice.
            Type("click GetCoinsButton");
            Assert.Equal("4", TextOf("CoinsText"));
            Load("MissionScreen");
            EngineHost.RunFor(1f);
            Assert.Equal("4", TextOf("CoinsText"));
        }

        [Fact]
        public void NoCoinsWithoutAVideoOrAConnectionAndRewardsPayWholeCoins()
        {
            Online(true);
            Load("MissionScreen");   // no title: no rewarded video was asked for
            EngineHost.RunFor(1f);
            // With no video requested, the button shows a message and its alpha drops to 0.4.
            Type("click GetCoinsButton");
            Assert.Equal("No video available right now.", TextOf("MessageWindow/Message"));
            Assert.Equal(0.4f, Obj("GetCoinsButton").GetComponent<CanvasRenderer>().GetAlpha());
            Type("click OkButton");

            // Setup and Load ask for a rewarded video directly; offline, the button shows the
            // offline title instead and the coins stay at 3.
            RewardedADsManager.Instance.Setup(new AdInfo());
            RewardedADsManager.Instance.Load();
            Online(false);
            Type("click GetCoinsButton");
            Assert.Equal("You are offline", TextOf("MessageWindow/Title"));
            Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());

            Online(true);
            try
            {
                // A reward of 0.5 is expected to pay 1 coin (3 to 4) and one of 2.9 to pay 2 (4 to
                // 6); the finally puts the reward back to 1 for later tests.
                GoogleMobileAds.Api.RewardBasedVideoAd.RewardAmount = 0.5;
                Type("click GetCoinsButton");
                Assert.Equal("4", TextOf("CoinsText"));
                GoogleMobileAds.Api.RewardBasedVideoAd.RewardAmount = 2.9;
                Type("click GetCoinsButton");
                Assert.Equal("6", TextOf("CoinsText"));
            }
            finally { GoogleMobileAds.Api.RewardBasedVideoAd.RewardAmount = 1; }
        }

        // J26 store

        static bool Shown(string name) { return Obj(name).activeInHierarchy; }

        [Fact]
        public void OfflineTheStoreButtonShowsTheConnectionMessage()
        {
            Online(false);
            ToMissionScreen();
            // Even offline, the mission screen records in PlayerPrefs that the store items were
            // checked, and no StoreStarter object is left in the scene.
            Assert.Equal(1, PlayerPrefs.GetInt("store_items_checked"));
            Assert.Null(GameObject.Find("StoreStarter"));

            // Offline, the store button shows the connection message and no store is created.
            Type("click StoreButton");
            Assert.Equal("You are offline", TextOf("MessageWindow/Title"));
            Assert.Equal("Could not connect. Check your connection and try again.", TextOf("MessageWindow/Message"));
            Assert.Null(GameObject.Find("IAPStore(Clone)"));
        }

        [Fact]
        public void OnlineTheStorePagesItsItemsWithPricesAndNewMarks()
        {
            // The store pages three items at a time over five items. Page one has Starter Pack
            // with no price, Mega Pack marked new and Mirage F1 not; page two has Raptor at -30%
            // from the remote values and leaves Item2 hidden. Next wraps back to page one, and
            // Previous from there wraps to page two, whose second item is No Ads.
            Remote("{\"airplane_raptor_has_promotion\": true, \"airplane_raptor_promo_percentage\": 30}");
            Online(true);
            ToMissionScreen();
            Until(() => Logged("Fetched configs"));
            Type("click StoreButton");

            Assert.True(Shown("StoreCanvas"));
            Assert.Equal(new[] { "Starter Pack", "Mega Pack", "Mirage F1" }, new[] { 0, 1, 2 }.Select(i => TextOf("Item" + i + "/Name")));
            Assert.Equal("--", TextOf("Item0/Price"));
            Assert.True(Shown("Item1/New"));
            Assert.False(Shown("Item2/New"));
            Type("click StoreNext");
            Assert.Equal("Raptor", TextOf("Item0/Name"));
            Assert.Equal("-30%", TextOf("Percentage"));
            Assert.False(Shown("Item2"));
            Type("click StoreNext");
            Assert.Equal("Starter Pack", TextOf("Item0/Name"));
            Type("click StorePrevious");
            Assert.Equal("No Ads", TextOf("Item1/Name"));
        }

        [Fact]
        public void BuyingAnswersUnpaidAndRestoreFindsNothing()
        {
            Online(true);
            ToMissionScreen();
            Type("click StoreButton");

            // Item2 buys at once and reports unpaid without leaving the waiting panel up, while
            // the pack on Item1 asks for confirmation first and No starts no purchase.
            Type("click Item2");
            Assert.True(Logged("purchase of airp_miragef1 not paid"));
            Assert.False(Shown("LockedWaitingPanel"));
            Type("click Item1");
            Assert.Equal("Mega Pack", TextOf("ConfirmDialog/Window/Title"));
            Type("click No");
            Assert.False(Logged("purchase of pack_mega"));
            Assert.False(Shown("LockedWaitingPanel"));

            // With nothing owned, restore shows a message and keeps the waiting panel up until OK;
            // the store stays open afterwards and the pack is still not owned.
            Type("click StoreRestore");
            Assert.Equal("There is nothing to restore.", TextOf("MessageWindow/Message"));
            Assert.True(Shown("LockedWaitingPanel"));
            Type("click OkButton");
            Assert.False(Shown("LockedWaitingPanel"));
            Assert.True(Shown("StoreCanvas"));
            Assert.False(WeldaNoIAP.HasPack("pack_mega"));
        }

        [Fact]
        public void AGrantedPackMarksItsItemsOwnedAndTheyAreNotBoughtAgain()
        {
            WeldaNoIAP.GrantForTest("pack_mega");
            Online(true);
            ToMissionScreen();
            Type("click StoreButton");

            // With pack_mega granted, the pack and the Mirage F1 show "-----" and an owned mark,
            // Starter Pack keeps "--", and clicking the owned plane starts no purchase.
            Assert.Equal("-----", TextOf("Item1/Price"));
            Assert.Equal("-----", TextOf("Item2/Price"));
            Assert.True(Obj("Item2/Owned").GetComponent<Image>().enabled);
            Assert.Equal("--", TextOf("Item0/Price"));
            Type("click Item2");
            Assert.False(Logged("purchase of airp_miragef1"));
        }

        [Fact]
        public void TheStarterPacksBuyAnswersUnpaidAndAnOwnerIsNotOffered()
        {
            ToMissionScreen();
            // The chest button opens the panel and shows the open sprite. An unpaid buy closes the
            // panel and shows the closed chest, and once the pack is owned the button opens
            // nothing.
            Assert.False(Shown("StarterPackPanel"));
            Type("click StarterPackButton");
            Assert.True(Shown("StarterPackPanel"));
            Assert.Equal("ChestOpen", Obj("StarterPackButton").GetComponent<Image>().sprite.name);

            Type("click StarterBuy");
            Assert.True(Logged("purchase of pack_starter not paid"));
            Assert.False(Shown("StarterPackPanel"));
            Assert.Equal("ChestClosed", Obj("StarterPackButton").GetComponent<Image>().sprite.name);

            WeldaNoIAP.GrantForTest("pack_starter");
            Type("click StarterPackButton");
            Assert.False(Shown("StarterPackPanel"));
        }

        [Fact]
        public void ThePromoShowsWhenItsRemoteFlagIsTrueAndLeadsToTheStore()
        {
            // The remote flag is set and the tutorial marked skipped, so the store button opens
            // the promo before the store. Its text uses the remote 80%, and buying through it
            // confirms, reports unpaid, closes the promo and leaves the store open.
            Remote("{\"show_promo_interstitial\": true, \"promo_interstitial_mega_pack_percentage\": 80}");
            IngameTutorial.PlayerSkipedTutorial();
            Online(true);
            ToMissionScreen();
            Until(() => Logged("Fetched configs"));

            Type("click StoreButton");
            Assert.True(Shown("PromoInterstitial"));
            Assert.Equal("Unlock everything 80% off", TextOf("PromoInterstitial/MainText"));
            Assert.Null(GameObject.Find("IAPStore(Clone)"));
            Type("click PromoBuy");
            Type("click Yes");
            Assert.True(Logged("purchase of pack_mega not paid"));
            Assert.False(Shown("PromoInterstitial"));
            Assert.True(Shown("StoreCanvas"));
        }

        [Fact]
        public void ThePromoThenTheStoreFireTheButtonsShowAndHideOnceEach()
        {
            Remote("{\"show_promo_interstitial\": true}");
            IngameTutorial.PlayerSkipedTutorial();
            Online(true);
            ToMissionScreen();
            Until(() => Logged("Fetched configs"));
            // Listeners are added once the scene is up; one show and one hide across the promo and
            // the store mean both together count as one visit.
            var callbacks = Obj("StoreButton").GetComponent<ShowStoreCallbacks>();
            int shows = 0, hides = 0;
            callbacks.onShow.AddListener(() => shows++);
            callbacks.onHide.AddListener(() => hides++);
            Type("click StoreButton");
            Type("click PromoClose");
            Type("click StoreClose");
            Assert.Equal((1, 1), (shows, hides));
        }

        [Fact]
        public void ThePromoStaysAwayFromNewPlayersOwnersAndWhenSwitchedOff()
        {
            Remote("{\"show_promo_interstitial\": true}");
            Online(true);
            ToMissionScreen();
            Until(() => Logged("Fetched configs"));
            var promo = Obj("PromoInterstitial").GetComponent<PromoInterstitial>();
            // ShouldShow is false for a player who has not skipped the tutorial, true after the
            // skip, and false again once pack_mega is owned.
            Assert.False(promo.ShouldShow());   // a new player

            IngameTutorial.PlayerSkipedTutorial();
            Assert.True(promo.ShouldShow());
            WeldaNoIAP.GrantForTest("pack_mega");
            Assert.False(promo.ShouldShow());
            WeldaNoIAP.ClearAll();

            File.WriteAllText(Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE"), "{\"show_promo_interstitial\": false}");
            FirebaseRemoteConfig.FetchAsync().Wait();
            FirebaseRemoteConfig.ActivateFetched();
            // After the switch is fetched as false, the store button goes straight to the store.
            Type("click StoreButton");
            Assert.False(Shown("PromoInterstitial"));
            Assert.True(Shown("StoreCanvas"));
        }
    }
}
