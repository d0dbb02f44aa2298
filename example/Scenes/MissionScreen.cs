// Mission selection (J6-J9): the game's content (campaigns with their missions and globe markers)
// and the MissionScreen scene: CampaignSelector hands the chosen campaign to both the list menu
// (SelectMissionMenu with its MissionLayoutListItem entries) and the globe (SelectMission with
// MissionInfo markers on RotateDragSphere); coins, sounds and the message window.
using System.Collections.Generic;
using MELVOLIO;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Only this registration is made here, and it pairs the name "HangarScreen" with
        /// HangarScene.
        /// </summary>
        static void RegisterMenus()
        {
            EngineHost.RegisterScene("HangarScreen", HangarScene);
        }

        /// <summary>
        /// The game's content (a prefab outside the scene): campaign PACIFIC (1 free flight, 2 needs
        /// 1, 3 needs 2 and has 30 s, 4 needs 1 and is rented for coins) and the paid campaign ARCTIC
        /// (5 rented, 6 coming soon). Mission texts come from Assets/Resources/Missions/&lt;campaign&gt;.csv.
        /// </summary>
        static GameContentController GameContent()
        {
            // The lambda builds the whole hierarchy in one pass: GameContent is the root, each
            // campaign is parented under it, and each mission under its campaign.
            return EngineHost.Asset(() =>
            {
                GameContentController content = new GameObject("GameContent").AddComponent<GameContentController>();
                // The third argument names both the campaign object and its texts file, so this
                // campaign's missions load "Missions/Pacific".
                Campaign pacific = NewCampaign(content, "PACIFIC", "Pacific");
                AddMission(pacific, 1, MissionType.FREEFLIGHT, Difficult.EASY, 0, "A quiet patrol along the coast.");
                // AddMission gives every mission a single default briefing tag "M<id>_BF1";
                // assigning the returned mission's array afterwards replaces it, so mission 2 ends
                // up with the two tags M2_BF1 and M2_BF2.
                AddMission(pacific, 2, MissionType.DEFEND, Difficult.MEDIUM, 1500, "Keep the bombers off the harbor.", 1).briefingMessages =
                    new[] { new BriefingMessage { l8nTag = "M2_BF1" }, new BriefingMessage { l8nTag = "M2_BF2" } };
                // timeLimitSec is set on the returned mission after AddMission, because AddMission
                // itself never sets a time limit.
                AddMission(pacific, 3, MissionType.DESTROY, Difficult.HARD, 2500, "Sink the convoy before the coast.", 2).timeLimitSec = 30;
                // AddMission returns the mission so it can be passed straight to Rental: mission 4
                // costs 2 coins with a rental duration of 2.
                Rental(AddMission(pacific, 4, MissionType.DESTROY, Difficult.MEDIUM, 2000, "Strike the enemy carrier.", 1), 2, 2);
                // The flag is set by hand here; adding a Rental mission does not set it for the
                // campaign.
                pacific.hasRentalMissions = true;

                Campaign arctic = NewCampaign(content, "ARCTIC", "Arctic");
                arctic.isIAP = true;
                arctic.IAP_StoreID = "campaign_arctic";
                arctic.hasRentalMissions = true;
                // Mission 5 has no prerequisites, so its params array is empty, and Rental sets 4
                // coins with a duration of 3.
                Rental(AddMission(arctic, 5, MissionType.DEFEND, Difficult.HARD, 3000, "Guard the radar station."), 4, 3);
                AddMission(arctic, 6, MissionType.DESTROY, Difficult.EXTREME, 4000, "Next update.");

                // This loop must run after every AddMission call, because Markers reads each
                // campaign's mission list at this point and builds one marker per mission already
                // added.
                foreach (Campaign c in content.campaigns)
                    c.infoContainerPrefab = Markers(c);
                return content;
            });
        }

        static Campaign NewCampaign(GameContentController content, string name, string csv)
        {
            // The object is named as its texts file (AddMission reads it).
            Campaign camp = new GameObject(csv).AddComponent<Campaign>();
            // Passing false to SetParent keeps the new object's local transform values instead of
            // preserving its world position.
            camp.transform.SetParent(content.transform, false);
            camp.campaign_name = name;
            camp.tips = new[] { "Tip: " + name };
            // Appending copies the existing array into a list, so campaigns keep their creation
            // order (PACIFIC at index 0, ARCTIC at 1), and these indices become the selector's
            // button indices. content.campaigns must be non-null here, because the List
            // constructor throws on a null collection.
            var list = new List<Campaign>(content.campaigns) { camp };
            content.campaigns = list.ToArray();
            return camp;
        }

        static Mission AddMission(Campaign camp, int id, MissionType type, Difficult difficult, int reward, string description, params int[] prerequisites)
        {
            // Mission objects are named "Mission" plus the id, so ids are expected to be unique
            // within a campaign.
            Mission m = new GameObject("Mission" + id).AddComponent<Mission>();
            m.transform.SetParent(camp.transform, false);
            m.missionID = id;
            m.type = type;
            m.difficult = difficult;
            m.reward = reward;
            m.description = description;
            // When no prerequisites are passed, params yields an empty array, which gives an empty
            // list; mission 1 is built this way.
            m.prerequisite = new List<int>(prerequisites);
            // The path is built from the campaign object's name, not from campaign_name. For the
            // arctic campaign it is "Missions/Arctic", and Resources.Load returns null if no such
            // TextAsset exists.
            m.localizedStrings = Resources.Load<TextAsset>("Missions/" + camp.name);
            // The tag is built from the id, so mission 3 gets "M3_NAME", and the briefing on the
            // next line gets "M3_BF1".
            m.l8ntag_name = "M" + id + "_NAME";
            m.briefingMessages = new[] { new BriefingMessage { l8nTag = "M" + id + "_BF1" } };
            // Each mission gets its own material whose main texture is a new 64×64 texture.
            m.thumbnail = new Material((Shader)null) { mainTexture = new Texture2D(64, 64) };
            camp.missions.Add(m);
            return m;
        }

        /// <summary>
        /// These three fields are the only ones that mark a mission as rented; the plays argument
        /// is stored as rentalDuration.
        /// </summary>
        static void Rental(Mission m, int coins, int plays)
        {
            m.costCoins = true;
            m.coinsPrice = coins;
            m.rentalDuration = plays;
        }

        /// <summary>
        /// The campaign's globe prefab: an MInfoContainer and one MissionInfo marker per mission,
        /// spread over the front of a globe of radius 2, each with its dialog (ChooseButton, CloseButton).
        /// </summary>
        static GameObject Markers(Campaign camp)
        {
            // The root stays unparented because it is returned to serve as the campaign's
            // infoContainerPrefab.
            var root = new GameObject(camp.campaign_name + "Markers");
            MInfoContainer container = root.AddComponent<MInfoContainer>();
            var infos = new List<MInfo>();
            for (int i = 0; i < camp.missions.Count; i++)
            {
                Mission m = camp.missions[i];
                // The entries in infos follow the order of camp.missions, so entry i and the
                // marker made in this pass describe the same mission.
                infos.Add(new MInfo { mission = m, commingSoon = m.missionID == 6 }); // announced, not out yet
                var marker = new GameObject("Marker" + m.missionID);
                marker.transform.SetParent(root.transform, false);
                // The marker's pitch alternates between +10° and -10°, and its yaw steps by 30°
                // from -45°. Rotating (0,0,-2) keeps a length of 2. For example, i=0 gives pitch
                // 10° and yaw -45°, and i=3 gives pitch -10° and yaw 45°, so PACIFIC's four
                // markers span yaws -45, -15, 15 and 45.
                marker.transform.localPosition = Quaternion.Euler(i % 2 == 0 ? 10f : -10f, -45f + 30f * i, 0f) * new Vector3(0f, 0f, -2f);
                MissionInfo info = marker.AddComponent<MissionInfo>();
                info.lockedMark = new GameObject("Locked");
                info.focusMark = new GameObject("Focus");
                info.lockedMark.transform.SetParent(marker.transform, false);
                info.focusMark.transform.SetParent(marker.transform, false);
                // Each marker owns its own dialog, so the buttons below are bound to this marker's
                // MissionInfo instance.
                Transform dialog = Ui("Dialog", marker.transform).transform;
                info.dialog = dialog.gameObject;
                info.nameTxt = Label("Name", dialog, "");
                info.descriptionTxt = Label("Description", dialog, "");
                Press("ChooseButton", dialog, "Fly", info.Choose);
                Press("CloseButton", dialog, "Close", info.HideDialog);
            }
            // The array is assigned once, after the loop, so it holds every mission of the
            // campaign.
            container.missionInfos = infos.ToArray();
            return root;
        }

        static void MissionScreenScene()
        {
            Camera cam = MainCamera();
            // This places the camera ten units along -z from the origin, where Earth is created.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            new GameObject("HideSlowdownAfterLoading").AddComponent<HideSlowdownAfterLoading>();
            var nav = new GameObject("SceneNavigation").AddComponent<SceneNavigation>();
            Sounds();
            // The content has to exist before the selector is built, because the selector takes
            // content.campaigns and the loop below makes one button per campaign.
            GameContentController content = GameContent();

            var earthObject = new GameObject("Earth");
            RotateDragSphere earth = earthObject.AddComponent<RotateDragSphere>();
            earth.cam = cam;
            // The Surface child is later handed to the globe selector as its parent.
            earth.childObj = new GameObject("Surface");
            earth.childObj.transform.SetParent(earthObject.transform, false);

            Transform canvas = Canvas("Canvas");
            Press("BackButton", canvas, "Back", nav.GoToTitle);
            CoinsPanel(canvas);

            // The campaign buttons.
            Transform selectorPanel = Ui("CampaignSelector", canvas).transform;
            CampaignSelector selector = selectorPanel.gameObject.AddComponent<CampaignSelector>();
            selector.campaigns = content.campaigns;
            for (int i = 0; i < content.campaigns.Length; i++)
            {
                // Each lambda needs its own copy of the index. Capturing the loop variable i would
                // make every button call Select(2), the value i holds after the loop ends with two
                // campaigns.
                int index = i;
                Press("Campaign" + i, selectorPanel, content.campaigns[i].campaign_name, () => selector.Select(index));
            }

            // The list menu: shown once a campaign is chosen.
            Transform menuPanel = Ui("SelectMissionMenu", canvas).transform;
            SelectMissionMenu menu = menuPanel.gameObject.AddComponent<SelectMissionMenu>();
            menu.earth = earth;
            menu.lookAt = cam.transform;
            UIListHorizontalLayout layout = Ui("MissionList", menuPanel).gameObject.AddComponent<UIListHorizontalLayout>();
            layout.content = (RectTransform)Ui("Content", layout.transform).transform;
            // The list layout gets its entry prefab from the MissionItem factory.
            layout.itemPrefab = EngineHost.Asset(MissionItem);
            // When the layout focuses an entry, its index is passed to the menu.
            layout.onFocused.AddListener(menu.FocusedOnIndex);
            // The list starts inactive.
            layout.gameObject.SetActive(false);
            menu.layout = layout;
            Transform banner = Ui("RentalBanner", menuPanel).transform;
            Label("Text", banner, "Some missions are rented for coins: unlock the whole campaign");
            Press("UnlockAllButton", banner, "Unlock all", menu.TryUnlockAll);
            banner.gameObject.SetActive(false);
            // Only the menu's rental events switch the banner; it starts hidden.
            menu.onShowRental.AddListener(() => banner.gameObject.SetActive(true));
            menu.onHideRental.AddListener(() => banner.gameObject.SetActive(false));
            // The waiting label starts hidden and is handed to the menu as its waiting panel.
            menu.lockedWaitingPanel = Label("WaitingPanel", menuPanel, "Waiting for the store...").gameObject;
            menu.lockedWaitingPanel.SetActive(false);
            Press("CampaignsButton", menuPanel, "Campaigns", menu.Back);
            // Showing and leaving the menu only toggle its panel. onBack also returns the selector
            // to the campaign view, and the two onBack listeners run in the order they were added.
            menu.onShow.AddListener(() => menuPanel.gameObject.SetActive(true));
            menu.onBack.AddListener(() => menuPanel.gameObject.SetActive(false));
            menu.onBack.AddListener(selector.BackToCampaign);
            menuPanel.gameObject.SetActive(false);

            // The globe selector: touch a marker, its dialog chooses the mission.
            SelectMission globe = new GameObject("SelectMission").AddComponent<SelectMission>();
            globe.earth = earth;
            // Markers for the chosen campaign are meant to sit under the rotating Surface child
            // rather than under the root.
            globe.parent = earth.childObj.transform;
            globe.lookAt = cam.transform;
            globe.campaignSelector = selector;
            // The globe is given one camera, the scene's main camera, plus the field-of-view
            // constant and text layout values set below.
            globe.cameras = new[] { cam };
            globe.fovConstant = 90f;
            globe.textStyle = new GUIStyle();
            globe.backStyle = new GUIStyle();
            globe.textProp = new Rect(40f, 45f, 20f, 10f);
            globe.textSizeProp = 0.03f;
            globe.canvas = canvas.gameObject;
            Transform globeButtons = Ui("GlobeButtons", canvas).transform;
            Press("NextMission", globeButtons, ">", globe.ShowNext);
            Press("PreviousMission", globeButtons, "<", globe.ShowPrevious);
            Press("GlobeBackButton", globeButtons, "Campaigns", globe.BackToCampaignSelector);
            // The globe's previous, next and back buttons are the one object in this deactivation
            // list.
            globe.toDeactivate = new List<GameObject> { globeButtons.gameObject };
            // Leaving the globe also returns the selector to the campaign buttons, just as the
            // menu's back does.
            globe.onBack.AddListener(selector.BackToCampaign);

            // Both views receive the same chosen campaign; the menu's listener is added first, so
            // it runs before the globe's.
            selector.onCampaignSelected.AddListener(menu.CampaignSelected);
            selector.onCampaignSelected.AddListener(globe.CampaignSelected);
            MessageWindow(canvas);
            StoreCorner(canvas);
            AdWindow();
        }

        /// <summary>The list entry prefab: its texts, badge, lock and the rent / rented tags its events show.</summary>
        static MissionLayoutListItem MissionItem()
        {
            GameObject go = Ui("MissionItem", null).gameObject;
            MissionLayoutListItem item = go.AddComponent<MissionLayoutListItem>();
            item.background = go.AddComponent<Image>();
            item.icon = Picture("Icon", go.transform);
            item.title = Label("Title", go.transform, "");
            item.typeTxt = Label("Type", go.transform, "");
            item.rewardTxt = Label("Reward", go.transform, "");
            item.progressTxt = Label("Progress", go.transform, "");
            item.badgeImg = Picture("Badge", go.transform);
            // The badge stays hidden until the item shows a rank; badgeSprites holds one sprite
            // for each of ranks 0 to 4.
            item.badgeImg.enabled = false;
            item.lockedImg = Picture("Lock", go.transform);
            item.badgeSprites = RankBadges();
            item.newMissionLabel = Label("NewLabel", go.transform, "NEW").gameObject;
            // The NEW label starts hidden.
            item.newMissionLabel.SetActive(false);
            GameObject rent = Label("RentTag", go.transform, "For rent").gameObject;
            GameObject rented = Label("RentedTag", go.transform, "Rented").gameObject;
            rent.SetActive(false);
            rented.SetActive(false);
            // These listeners only switch the tags on; both tags start hidden.
            item.onSetupRental.AddListener(() => rent.SetActive(true));
            item.onSetupRented.AddListener(() => rented.SetActive(true));
            // A click anywhere on the entry is routed to the item's OnClick.
            go.AddComponent<Button>().onClick.AddListener(item.OnClick);
            return item;
        }

        /// <summary>One badge sprite per rank, from 0 to the top rank 4 (EndMission.GetRank), blank art.</summary>
        static Sprite[] RankBadges()
        {
            var badges = new Sprite[5];
            for (int i = 0; i < badges.Length; i++)
            {
                // Each sprite is a 1×1 texture with a centred pivot, named Rank0 to Rank4 on the
                // next line.
                badges[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.one * 0.5f);
                badges[i].name = "Rank" + i;
            }
            return badges;
        }

        /// <summary>The menus' sounds (AudioHolder).</summary>
        static AudioHolder Sounds()
        {
            var go = new GameObject("AudioHolder");
            // The AudioSource is added to the same object as the AudioHolder before the holder
            // component.
            go.AddComponent<AudioSource>();
            AudioHolder sounds = go.AddComponent<AudioHolder>();
            sounds.click = Clip("Click", 0.1f);
            sounds.cancel = Clip("Cancel", 0.1f);
            sounds.denied = Clip("Denied", 0.2f);
            return sounds;
        }

        /// <summary>The coins panel: CoinsText shows the balance, GetCoinsButton asks for a rewarded video.</summary>
        static CoinsManager CoinsPanel(Transform canvas)
        {
            GameObject panel = Ui("Coins", canvas).gameObject;
            // The panel's own AudioSource is loaded with the NoCoins clip.
            panel.AddComponent<AudioSource>().clip = Clip("NoCoins", 0.3f);
            CoinsManager coins = panel.AddComponent<CoinsManager>();
            coins.amountTxt = Label("CoinsText", panel.transform, "0");
            Button get = Press("GetCoinsButton", panel.transform, "+", coins.OnGetCoinsAct);
            coins.getCoinBtns = get.gameObject;
            // The button's existing CanvasRenderer is reused, and one is added if none is found.
            coins.canvRends = new[] { get.GetComponent<CanvasRenderer>() ?? get.gameObject.AddComponent<CanvasRenderer>() };
            return coins;
        }

        /// <summary>WindowMessage (kept active) with its MessageWindow (Title, Message, OkButton).</summary>
        static WindowMessage MessageWindow(Transform canvas)
        {
            WindowMessage message = Ui("WindowMessage", canvas).AddComponent<WindowMessage>();
            Transform window = Ui("MessageWindow", message.transform).transform;
            message.window = window.gameObject;
            message.titleTxt = Label("Title", window, "");
            message.messageTxt = Label("Message", window, "");
            // The OK button is created with an empty action, so pressing it does nothing through
            // this listener.
            message.okButton = Press("OkButton", window, "OK", () => { });
            // Only the inner window is hidden, and the WindowMessage object itself stays active.
            window.gameObject.SetActive(false);
            return message;
        }
    }
}
