// Services (J25-J28): remote config and ads started in the title scene, the store corner of the menu
// scenes (store button, offline message, promo, starter pack) and the IAPStore prefab.
using AD;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The title's services: Firebase check, remote config, rewarded and native ads, banners, the store's first-run restore.</summary>
        static void TitleServices()
        {
            var firebase = new GameObject("OnFirebaseAvailable").AddComponent<OnFirebaseAvailable>();
            var remote = new GameObject("RemoteConfigStarter").AddComponent<RemoteConfigStarter>();
            remote.setupOnStart = true;
            // Remote config is set up at Start through setupOnStart, and Setup is also added as a
            // listener to OnFirebaseAvailable's onAvailable event.
            firebase.onAvailable.AddListener(remote.Setup);
            // With no placement, Ad takes the lowercased type name, so Rewarded gives
            // androidAdUnit "android-test-rewarded" and iosAdUnit "ios-test-rewarded".
            new GameObject("RewardedADsStarter").AddComponent<RewardedADsStarter>().adinfo = Ad(AdInfo.AdType.Rewarded);
            new GameObject("NativeADsStarter").AddComponent<NativeADsStarter>().adinfo = Ad(AdInfo.AdType.Native);
            new GameObject("ADs").AddComponent<AD.Singleton>();
            new GameObject("StoreStarter").AddComponent<StoreStarter>();

            // A remote flag turns the news line on.
            Transform canvas = Canvas("ServicesCanvas");
            GameObject news = Label("NewsLabel", canvas, "New missions are waiting!").gameObject;
            // The label starts inactive; only the title_news event below activates it.
            news.SetActive(false);
            var newsEvent = new GameObject("RemoteNews").AddComponent<OnRemoteBoolEvent>();
            newsEvent.checkOnStart = true;
            // The check runs at Start, after a 2 second wait.
            newsEvent.waitToCheck = 2f;
            var key = new OnRemoteBoolEvent.KeyEvent { key = "title_news", evt = new UnityEngine.Events.UnityEvent() };
            // The lambda captures this scene's news object, so the listener activates that label.
            key.evt.AddListener(() => news.SetActive(true));
            newsEvent.events = new[] { key };

            // The native ad button (UI) and the native ad board (world space).
            GameObject button = Ui("NativeAdButton", canvas).gameObject;
            var ui = button.AddComponent<NativeADsUIButton>();
            ui.image = Picture("Icon", button.transform);
            ui.headlineTxt = Label("Headline", button.transform, "");
            ui.bodyTxt = Label("Body", button.transform, "");
            ui.callToActionTxt = Label("CallToAction", button.transform, "");
            ui.setupOnStart = true;
            // The full button sets up at Start after a 1 second wait.
            ui.waitToSetup = 1f;
            // A small ad spot with a headline only.
            var badge = Ui("NativeAdBadge", canvas).gameObject.AddComponent<NativeADsUIButton>();
            // The badge assigns only its headline; its image, body and call-to-action fields stay
            // unassigned.
            badge.headlineTxt = Label("Headline", badge.transform, "");
            // No waitToSetup is set for the badge, so it keeps the component's default.
            badge.setupOnStart = true;

            // The board, with its own manager and no call-to-action text, sets up at start.
            var board = new GameObject("NativeAdBoard").AddComponent<NativeADsUIGOButton>();
            // SpriteRenderer and TextMesh render in world space, so the board is not placed under
            // ServicesCanvas.
            board.image = new GameObject("Icon").AddComponent<SpriteRenderer>();
            board.adChoiceIcon = new GameObject("AdChoices").AddComponent<SpriteRenderer>();
            board.images = new[] { new GameObject("Picture").AddComponent<SpriteRenderer>() };
            board.headlineTxt = new GameObject("Headline").AddComponent<TextMesh>();
            board.bodyTxt = new GameObject("Body").AddComponent<TextMesh>();
            // Each of the five parts is parented under the board with worldPositionStays false, so
            // all of them sit at the board's origin.
            foreach (Component part in new Component[] { board.image, board.adChoiceIcon, board.images[0], board.headlineTxt, board.bodyTxt })
                part.transform.SetParent(board.transform, false);
            board.setupOnStart = true;
        }

        static AdInfo Ad(AdInfo.AdType type, string placement = null)
        {
            // A placement replaces the type name: Ad(Banner, "options-banner") gives
            // "android-test-options-banner" and "ios-test-options-banner". ToLowerInvariant makes
            // the result the same under every culture.
            string unit = "test-" + (placement ?? type.ToString().ToLowerInvariant());
            return new AdInfo { type = type, androidAdUnit = "android-" + unit, iosAdUnit = "ios-" + unit };
        }

        /// <summary>The store button of a menu scene, with the promo offer and the starter pack around it.</summary>
        public static void StoreCorner(Transform canvas)
        {
            // The promo is built before the store button so that ShowStoreCallbacks can be handed
            // it.
            GameObject promoObject = Ui("PromoInterstitial", canvas).gameObject;
            var promo = promoObject.AddComponent<PromoInterstitial>();
            // This uses the same id as the catalogue's Mega Pack but is a separate ItemInfo, with
            // isNew false.
            promo.itemInfo = Item("pack_mega", "Mega Pack", ItemInfo.ItemType.PACK, false, true);
            promo.remoteConfigId = "show_promo_interstitial";
            // With checkOnStart false, the promo does no check at Start.
            promo.checkOnStart = false;
            promo.ballonText = Label("Balloon", promoObject.transform, "");
            promo.mainText = Label("MainText", promoObject.transform, "");
            Press("PromoBuy", promoObject.transform, "Buy", promo.CallToAction);
            Press("PromoClose", promoObject.transform, "Close", promo.Hide);
            // The promo is deactivated only after its children exist, so its text and button
            // references are filled in while it is hidden.
            promoObject.SetActive(false);

            Button store = Btn("StoreButton", canvas, "Store");
            var callbacks = store.gameObject.AddComponent<ShowStoreCallbacks>();
            callbacks.promo = promo;
            // Btn adds no listener, so the store button's only click handler is the callbacks
            // component's OnButton.
            store.onClick.AddListener(callbacks.OnButton);

            // Nothing in the game's code opens the starter pack (Show takes two callbacks): its button here does.
            var starter = new GameObject("StarterPack").AddComponent<StarterPackStore>();
            // The lambda reads StarterPackStore.Instance at click time, not the local starter
            // variable.
            Button chest = Press("StarterPackButton", canvas, "Starter pack", () => StarterPackStore.Instance.Show(null, null));
            starter.storeBtn = chest.gameObject;
            starter.btnImg = chest.GetComponent<Image>();
            starter.sptStoreOpen = Blank("ChestOpen");
            starter.sptStoreClosed = Blank("ChestClosed");
            // The chest button starts with the closed sprite.
            starter.btnImg.sprite = starter.sptStoreClosed;
            GameObject panel = Ui("StarterPackPanel", canvas).gameObject;
            Label("Title", panel.transform, "Starter Pack: Mirage F1 + 300000 points");
            Press("StarterBuy", panel.transform, "Buy", starter.Buy);
            Press("StarterClose", panel.transform, "No, thanks", starter.Cancel);
            // The starter pack's canvas field is given the panel; the panel is not deactivated
            // here.
            starter.canvas = panel;
        }

        /// <summary>Resources "IAPStore": the store screen, its catalogue, pages, restore and the pack confirmation.</summary>
        static GameObject IAPStorePrefab()
        {
            // The root has no Canvas of its own; the Canvas goes on its StoreCanvas child.
            GameObject root = Ui("IAPStore", null).gameObject;
            var store = root.AddComponent<IAPStore>();
            store.itemRegistry = root.AddComponent<ItemRegistry>();
            // Item sets isPack for both PACK entries. Mirage F1 belongs to pack_starter and
            // pack_mega through packId and packId2, Raptor belongs only to pack_mega, and No Ads
            // belongs to no pack.
            store.itemRegistry.items = new[]
            {
                Item("pack_starter", "Starter Pack", ItemInfo.ItemType.PACK, true, false),
                Item("pack_mega", "Mega Pack", ItemInfo.ItemType.PACK, true, true),
                Item("airp_miragef1", "Mirage F1", ItemInfo.ItemType.AIRPLANE, false, false, "pack_starter", "pack_mega"),
                Item(RaptorStoreID, "Raptor", ItemInfo.ItemType.AIRPLANE, false, false, "pack_mega"),
                Item("no_ads", "No Ads", ItemInfo.ItemType.UTIL, false, false),
            };

            store.canvas = Ui("StoreCanvas", root.transform).gameObject;
            store.canvas.AddComponent<Canvas>();
            Transform c = store.canvas.transform;
            Label("Title", c, "Store");
            var panel = Ui("ItemsPanel", c).gameObject.AddComponent<ItemsPanel>();
            store.itemsPanel = panel;
            // The tag is built from this delegate through EngineHost.Asset, and the single result
            // is shared by all three item slots as blackFridayTagPref.
            GameObject tag = EngineHost.Asset(() =>
            {
                var t = Ui("BlackFridayTag", null).gameObject.AddComponent<BlackFridayTag>();
                t.percentageTxt = Label("Percentage", t.transform, "");
                t.localPosition = new Vector3(40f, 40f, 0f);
                return t.gameObject;
            });
            panel.storeItemsButtons = new StoreItem[3];
            for (int i = 0; i < 3; i++)
            {
                // Passing null text means the slot gets no Text child; its Name and Price labels
                // are added below instead.
                Button b = Btn("Item" + i, panel.transform, null);
                var item = b.gameObject.AddComponent<StoreItem>();
                item.image = Picture("Picture", b.transform);
                item.alreadyHaveImage = Picture("Owned", b.transform);
                item.priceBg = Picture("PriceBg", b.transform);
                item.name = Label("Name", b.transform, "");
                item.price = Label("Price", b.transform, "");
                item.newTag = Label("New", b.transform, "NEW").gameObject;
                item.blackFridayTagPref = tag;
                // Each slot's click calls its own StoreItem's OnSelected.
                b.onClick.AddListener(item.OnSelected);
                panel.storeItemsButtons[i] = item;
            }
            panel.pageMarker = Ui("PageMarker", c).gameObject.AddComponent<PageMarker>();
            panel.pageMarker.markerPrefab = EngineHost.Asset(() => Picture("Page", null).gameObject);
            Press("StorePrevious", c, "<", panel.Back);
            Press("StoreNext", c, ">", panel.Next);
            Press("StoreRestore", c, "Restore purchases", store.RestoreItemPurchases);
            Press("StoreClose", c, "X", store.Hide);
            // The waiting panel is just this label, and it stays inactive until the store shows
            // it.
            store.lockedWaitingPanel = Label("LockedWaitingPanel", c, "Please wait...").gameObject;
            store.lockedWaitingPanel.SetActive(false);
            // The confirm dialog sits under root, outside StoreCanvas, so hiding the store canvas
            // does not hide it.
            store.canvas.SetActive(false);

            var confirm = Ui("ConfirmDialog", root.transform).gameObject.AddComponent<ConfirmDialogUI>();
            confirm.window = Ui("Window", confirm.transform).gameObject;
            confirm.titleTxt = Label("Title", confirm.window.transform, "");
            confirm.messageTxt = Label("Message", confirm.window.transform, "");
            // Yes and No come from Btn, so neither has a listener here.
            confirm.yesButton = Btn("Yes", confirm.window.transform, "Yes");
            confirm.noButton = Btn("No", confirm.window.transform, "No");
            confirm.window.SetActive(false);
            store.confirmDialog = confirm;
            return root;
        }

        static Sprite Blank(string name)
        {
            // This is a 1x1 texture sprite with its pivot at the bottom-left corner; Item names it
            // after the item id.
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        static ItemInfo Item(string id, string name, ItemInfo.ItemType type, bool isNew, bool needsConfirm, string packId = "", string packId2 = "")
        {
            return new ItemInfo
            {
                id = id, name = name, description = "Unlocks " + name + ".", itemType = type, isNew = isNew,
                isPack = type == ItemInfo.ItemType.PACK, needsConfirm = needsConfirm,
                isPartOfPack = packId != "", packId = packId, packId2 = packId2,
                sprite = Blank(id),
            };
        }
    }
}
