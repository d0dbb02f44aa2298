/*
 * Drives the hangar scene from the host. OpenHangar moves past the briefing to the plane store,
 * Pick touches an airplane in the carousel, and Marks reads the icon sprites shown for the slots.
 * The tests rent or buy airplanes, buy ammo, take off and restart, then check what Player,
 * PlayerPrefs and billing keep. TakeOffScenes registers the scenes a take-off may load so a test
 * can see which one became active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The host's HangarScreen (J10-J12): airplanes, ammo and take-off.</summary>
    public class HangarTests : HostScene
    {

        /// <summary>The hangar after its briefing: the plane store with the carousel shown.</summary>
        static void OpenHangar()
        {
            Load("HangarScreen");
            Type("click NextButton");
            EngineHost.RunFor(1f);
        }

        /// <summary>A touch on the carousel button of that airplane.</summary>
        static void Pick(string plane) { Assert.True(UIToolkit.FindButton(plane.ToLower() + ".png").Touch()); EngineHost.Step(5); }


        static string[] Marks()
        {
            // These are the texture names of every sprite in HangarIcons, in the order the
            // UIToolkit holds them.
            return GameObject.Find("HangarIcons").GetComponent<UIToolkit>().Elements.OfType<UISprite>().Select(s => s.textureName).ToArray();
        }

        /// <summary>The scenes a take-off may load, as stand-ins that only carry their name.</summary>
        static void TakeOffScenes()
        {
            foreach (string scene in new[] { "LoadingScreen", "TakeOffCarrier1", "TakeOffAirport1" })
                EngineHost.RegisterScene(scene, () => new GameObject("Arrived"));
        }

        [Fact]
        public void EachAirplaneHasASlotWithItsMarksAndSelectingOneShowsIt()
        {
            OpenHangar();
            Assert.Equal(4, Hangar.Instance.slots.Length);
            // There are four slots but only two marks at first. Renting Tiger adds a third mark,
            // coins.png, at the end.
            Assert.Equal(new[] { "checkmark.png", "CADEADO.png" }, Marks());

            Pick("Tiger");
            Assert.Equal("Tiger", Shown("PlaneName"));
            // Renting costs 2 coins and leaves the count at 1.
            Assert.Equal("Rent: 2", Shown("Status"));
            Assert.Equal(new[] { "Tiger(Clone)" }, GameObject.Find("PlaneSpot").GetComponentsInChildren<Airplane>().Select(a => a.name));
            Type("click BuyButton");
            Assert.Equal(1, WeldaNoIAP.Instance.GetCoinAmount());
            Assert.Equal("coins.png", Marks().Last());
            Assert.Equal(Localization.GlobalStr("HANG_OWNED"), Shown("Status"));

            Pick("Raptor");
            Type("click BuyButton");
            // A billing purchase for Raptor shows UnknownPrice and does not make Raptor owned, so
            // the mark count stays at 3.
            Assert.Equal(WeldaNoIAP.UnknownPrice, Shown("Status"));
            Assert.False(Hangar.Instance.AlreadyHave(3));
            Assert.Equal(3, Marks().Length);
        }

        [Fact]
        public void AmmoBoughtForASlotIsKeptAfterARestartAndNoAmmoAsksBeforeTakeOff()
        {
            // 1000 pays for two missiles at $100 each and leaves 800. With no ammo, take-off asks
            // first; after buying ammo it no longer asks, even after a restart.
            Player.Instance.score = 1000;
            OpenHangar();
            Pick("Hornet");
            Type("click SelectButton");
            Type("click TakeOffButton");
            Assert.True(GameObject.Find("ConfirmTakeOff").activeSelf);
            Type("click ConfirmNo");
            Assert.False(Example.Program.Find("ConfirmTakeOff").activeSelf);
            Type("click BuyWeapon0");
            Type("click BuyWeapon0");
            Assert.Equal("Missile: 2/8  $100", Shown("Weapon0"));
            Assert.Equal(800, Player.Instance.score);
            Restart();
            OpenHangar();
            Pick("Hornet");
            Type("click SelectButton");
            Assert.Equal("Missile: 2/8  $100", Shown("Weapon0"));
            Type("click TakeOffButton");
            Assert.False(Example.Program.Find("ConfirmTakeOff").activeSelf);
        }

        [Fact]
        public void TakingOffSavesTheAirplaneAndSlotAndLoadsTheMission()
        {
            TakeOffScenes();
            OpenHangar();
            Pick("Tiger");
            Type("click BuyButton");
            Type("click SelectButton");
            // Tiger has no ammo, so take-off asks and ConfirmYes goes ahead.
            Type("click TakeOffButton");
            Type("click ConfirmYes");
            EngineHost.RunFor(5f);

            Assert.Equal("LoadingScreen", Active);

            // Back in the hangar, the airplane flown is the one shown and selected.
            OpenHangar();
            Assert.Equal("Tiger", Shown("PlaneName"));
            Type("click SelectButton");
            // The rented Tiger's slot holds at most 12 missiles, and none were bought.
            Assert.Equal("Missile: 0/12  $100", Shown("Weapon0"));
            Restart();
            // After a restart, the saved airplane and slot are both 2.
            Assert.Equal(2, Player.Instance.AirplaneID);
            Assert.Equal(2, Player.Instance.SlotIndex);
        }

        [Fact]
        public void WithTheLandingOptionTheTakeOffSceneOfTheAirplaneLoads()
        {
            TakeOffScenes();
            StateKeeper.Instance.landing = true;
            // 100 pays for one missile, so take-off goes ahead without the no-ammo question. With
            // the landing option it loads the airplane's take-off scene.
            Player.Instance.score = 100;
            OpenHangar();
            Type("click SelectButton");
            Type("click BuyWeapon0");
            Type("click TakeOffButton");
            EngineHost.RunFor(6f);
            Assert.Equal("TakeOffCarrier1", Active);
        }

        [Fact]
        public void OwnershipComesFromBillingMoneyAndRequisites()
        {
            // The Raptor store item is granted before the hangar opens, so its slot is owned
            // through billing. The finally block clears it again for later tests.
            WeldaNoIAP.GrantForTest(Example.Scenes.RaptorStoreID);
            try
            {
                OpenHangar();
                Assert.Equal(new[] { "checkmark.png", "CADEADO.png", "checkmark.png" }, Marks());
                Pick("Raptor");
                Type("click SelectButton");
                // A Raptor slot owned through billing starts with a full 14 of 14 missiles.
                Assert.Equal("Missile: 14/14  $100", Shown("Weapon0"));

                Pick("Falcon");
                Type("click BuyButton");
                Assert.Equal(Localization.GlobalStr("HANG_LOCKED"), Shown("MessageWindow/Message"));
                // Falcon stays locked until this PlayerPrefs key is set. After that, 1999 is too
                // little and 2000 buys it and leaves 0, so the price is exactly 2000.
                PlayerPrefs.SetInt("0mdone2", 1);
                Player.Instance.score = 1999;
                Type("click BuyButton");
                Assert.Equal(Localization.GlobalStr("HANG_NO_MONEY"), Shown("MessageWindow/Message"));
                Player.Instance.score = 2000;
                Type("click BuyButton");
                Assert.Equal(0, Player.Instance.score);
                // The purchase is saved under this PlayerPrefs key.
                Assert.True(PlayerPrefs.HasKey("pID_hangar1player0"));
                Assert.Equal(Localization.GlobalStr("HANG_OWNED"), Shown("Status"));
            }
            finally { WeldaNoIAP.ClearAll(); }
        }

        [Fact]
        public void AfterAMissionTheSlotKeepsWhatWasLeftOrLosesItWhenFailed()
        {
            // Five missiles are saved for the slot beforehand. A failed mission leaves the slot
            // with no ammo at all, while a successful one stores exactly what the mission had
            // left: 3 missiles and 1 bomb.
            PlayerPrefs.SetInt("pid0hid0aid0amnt", 5);
            Load("HangarScreen");
            // This is the ammo the mission ends with, loaded after the first hangar load.
            WeaponManager.Instance.LoadAmmo(new[] { new CAmmoContainer { id = 0, aName = "Missile", amount = 3 }, new CAmmoContainer { id = 1, aName = "Bomb", amount = 1 } });
            Player.Instance.NewMission("Dawn Patrol", Difficult.EASY, "Hornet", "");
            Load("HangarScreen");
            Assert.Equal(0, Hangar.Instance.slots[0].TotalAmmo());

            Player.Instance.currentMission.success = true;
            Load("HangarScreen");
            Assert.Equal(new[] { 3, 1 }, Hangar.Instance.slots[0].Weapons.Select(w => w.amount));
        }
    }
}
