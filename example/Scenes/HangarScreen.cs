// The hangar (J10-J12): Hangar with its slots (one per airplane of PlaneManager), the briefing, the
// AirplaneMenuSelection carousel on UIToolkit, the airplane store, the ammo store and the take-off
// confirmation.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the hangar scene: a camera, the weapon and plane managers with hangar models, the
        /// elevator and plane spot, the Hangar wired to both and to the canvas panels, the store
        /// windows, the take-off confirmation and the airplane carousel.
        /// </summary>
        static void HangarScene()
        {
            Camera cam = MainCamera();
            cam.transform.position = new Vector3(0f, 2f, -8f);
            CamLookAt look = cam.gameObject.AddComponent<CamLookAt>();
            // CamLookAt starts disabled. Its target, the plane spot, is set once the spot exists.
            look.enabled = false;
            Sounds();
            new GameObject("WeaponManager").AddComponent<WeaponManager>().defaultWeapons = Weapons();
            AirplaneList(new GameObject("PlaneManager").AddComponent<PlaneManager>(), false);

            new GameObject("Elevator").AddComponent<Animation>();
            var spot = new GameObject("PlaneSpot");
            // The spot's Animation holds a 2-second clip registered under the name "takeoff".
            spot.AddComponent<Animation>().AddClip(AnimationClip.WithLength("takeoff", 2f), "takeoff");
            look.target = spot.transform;
            MouseOrbitImproved orbit = new GameObject("OrbitCamera").AddComponent<MouseOrbitImproved>();
            orbit.target = spot.transform;

            Hangar hangar = new GameObject("Hangar").AddComponent<Hangar>();
            hangar.orbitControll = orbit;
            hangar.camLook = look;
            // Finds the Elevator created above by its unique name in the scene.
            hangar.elevator = GameObject.Find("Elevator");
            hangar.planeSpot = spot;
            // The fade comes from the FadeInOut on MainCamera's object. GetComponent gives null if
            // that object has none.
            hangar.fade = cam.GetComponent<FadeInOut>();
            hangar.confMsgStl = new GUIStyle();
            hangar.fontProp = 0.03f;

            Transform canvas = Canvas("Canvas");
            // Each Press wires a button's click to the given method of the hangar or one of its
            // stores.
            Press("HangarBackButton", canvas, "Back", hangar.Back);

            BriefingScreen briefing = Ui("Briefing", canvas).gameObject.AddComponent<BriefingScreen>();
            briefing.panel = Ui("BriefingPanel", briefing.transform).gameObject;
            briefing.titleTxt = Label("Title", briefing.panel.transform, "");
            briefing.messageTxt = Label("Message", briefing.panel.transform, "");
            Press("NextButton", briefing.panel.transform, "Next", briefing.NextSlide);

            AirplaneStore store = Ui("AirplaneStore", canvas).gameObject.AddComponent<AirplaneStore>();
            store.planeSpot = spot.transform;
            store.storePanel = Ui("PlaneStorePanel", store.transform).gameObject;
            store.planeNameTxt = Label("PlaneName", store.storePanel.transform, "");
            store.statusTxt = Label("Status", store.storePanel.transform, "");
            Press("BuyButton", store.storePanel.transform, "Buy", store.BuyPlane);
            Press("SelectButton", store.storePanel.transform, "Select", hangar.SelectAirplane);
            Press("StoreBackButton", store.storePanel.transform, "Back", hangar.BackFromPlaneStore);
            // The store panel is hidden at start and shown only when the game opens the store.
            store.storePanel.SetActive(false);
            store.moneyPanel = Ui("Money", store.transform).gameObject;
            store.moneyTxt = Label("MoneyText", store.moneyPanel.transform, "");

            WeaponsStore weapons = Ui("WeaponsStore", canvas).gameObject.AddComponent<WeaponsStore>();
            weapons.storePanel = Ui("WeaponsPanel", weapons.transform).gameObject;
            Transform panel = weapons.storePanel.transform;
            // Text and buy-button index 0 and 1 line up with the two default weapons, ids 0 and 1
            // in Weapons().
            weapons.weaponTxts = new[] { Label("Weapon0", panel, ""), Label("Weapon1", panel, "") };
            Press("BuyWeapon0", panel, "+", () => weapons.AddAmmo(0));
            Press("BuyWeapon1", panel, "+", () => weapons.AddAmmo(1));
            weapons.moneyTxt = Label("MoneyText", panel, "");
            Press("WeaponsBackButton", panel, "Back", () => weapons.Hide(true));
            Press("TakeOffButton", panel, "Take off", hangar.TakeOff);
            // The weapons panel is hidden at start like the airplane store's. Its Take off button
            // leads into Hangar.TakeOff.
            weapons.storePanel.SetActive(false);

            // The confirmation offers either taking off without ammo or going back to the weapons
            // store.
            hangar.confirmCanvas = Ui("ConfirmTakeOff", canvas).gameObject;
            Label("Message", hangar.confirmCanvas.transform, "Take off without ammo?");
            Press("ConfirmYes", hangar.confirmCanvas.transform, "Take off", hangar.ConfirmTakeOffWithoutAmmo);
            Press("ConfirmNo", hangar.confirmCanvas.transform, "Buy ammo", hangar.ShowWeaponStore);

            // The carousel draws with three toolkits of its own: airplane icons, texts and hangar
            // icons. It colours each airplane by generation, and red where it is forbidden.
            AirplaneMenuSelection carousel = new GameObject("AirplaneMenuSelection").AddComponent<AirplaneMenuSelection>();
            carousel.airplaneIcons = new GameObject("AirplaneIcons").AddComponent<UIToolkit>();
            carousel.textToolkit = new GameObject("TextToolkit").AddComponent<UIToolkit>();
            carousel.hangarIcons = new GameObject("HangarIcons").AddComponent<UIToolkit>();
            carousel.horizontalLayoutPos = new Rect(0f, 60f, 100f, 25f);
            carousel.buttonHeightProp = 0.2f;
            carousel.animationTime = 0.3f;
            carousel.firstGenCol = Color.white;
            carousel.secondGenCol = Color.cyan;
            carousel.thirdGenCol = Color.yellow;
            carousel.forbiddenColor = Color.red;

            // The coin panel, message window and store corner are shared with the other scenes.
            CoinsPanel(canvas);
            MessageWindow(canvas);
            StoreCorner(canvas);
        }
    }
}
