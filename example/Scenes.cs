// What the game's scenes hold, for the engine stand-in: the engine's scenes are not part of the
// scripts, so the host builds the objects each scene would hold, with the fields the code reads.
// Scene 0 boots (Loader, the loading screen); 1 holds the lasting services and popups; 2 is the
// sign-in step (empty); 3 is home; 4 the map, with its worlds MapWorld001...010 loaded by name; 5 the
// game. The tests build the same scenes.
using System;
using Studio;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registers every scene on the start path and the art clips whose events the code waits for.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, "Loader", BootScene);
        Engine.RegisterScene(1, "Persistent", PersistentScene);
        Engine.RegisterScene(2, "Login", () => { });
        Engine.RegisterScene(3, "Home", HomeScene);
        Engine.RegisterScene(4, "Map", MapScene);
        Engine.RegisterScene(5, "Game", GameScene);
        for (int world = 1; world <= 10; world++)
        {
            Engine.RegisterScene(string.Format("MapWorld{0:D3}", world), WorldScene);
        }
        foreach (CharacterTheme theme in Enum.GetValues(typeof(CharacterTheme)))
        {
            Engine.RegisterPrefab("Players/" + theme, Character);
        }
        Engine.RegisterPrefab("SpinWheelUI", SpinWheel);
        Engine.RegisterPrefab("StudioQuestUI", Quest);
        Engine.RegisterPrefab("BonusLevelPreroll[Off]", BonusPreRoll);
        Engine.RegisterPrefab("BonusCollectUI[Off]", BonusCollect);
        Engine.RegisterPrefab("RewardedVideoPreRoll", () =>
        {
            var root = new GameObject("RewardedVideoPreRoll");
            root.AddComponent<PlaneTweener>();
            RewardedVideoPreRoll preRoll = root.AddComponent<RewardedVideoPreRoll>();
            Ui.Button(root, "WatchVideo").onClick.AddListener(preRoll.VideoAdButtonClick);
            return root;
        });
        Engine.RegisterAnimation("reveal", 1f, "AnimEvent_GiveSelectedReward");
        Engine.RegisterAnimation("reveal_without_flash", 0.5f, "AnimEvent_ShowUncollectedReward");
        Engine.RegisterAnimation("In_Anim", 0.5f, "AnimationEvent", 0);
        Engine.RegisterAnimation("Out_Anim", 0.5f, "AnimationEvent", 1);
        Engine.RegisterAnimation("openGate", 1f, "AnimationEvent", 0);
    }

    /// <summary>
    /// Starts the game from scene 0 and runs it until home is shown; tells whether it was.
    /// </summary>
    public static bool Boot()
    {
        Register();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0);
        return Engine.RunUntil(IsHomeShown, 60f);
    }

    /// <summary>
    /// Home is up, the boot object is gone and the loading screen is hidden.
    /// </summary>
    public static bool IsHomeShown()
    {
        HomeCanvas canvas = UnityEngine.Object.FindObjectOfType<HomeCanvas>();
        return canvas != null && UnityEngine.Object.FindObjectOfType<Loader>() == null && !SELDAVEXLoading.Instance.content.activeSelf;
    }

    /// <summary>
    /// Scene 0: the texts, the boot object and the loading screen.
    /// </summary>
    public static void BootScene()
    {
        new GameObject("TextStrings").AddComponent<TextStrings>().unicodeFont = new Font { name = "Tahoma" };
        var boot = new GameObject("Loader");
        Loader loader = boot.AddComponent<Loader>();
        loader.logging = StudioLog.LoggingLevel.WARNING;
        loader.forceAddDelay = false;
        LoadingScreen();
    }

    public static SELDAVEXLoading LoadingScreen()
    {
        var canvas = new GameObject("LoadingCanvas");
        SELDAVEXLoading loading = canvas.AddComponent<SELDAVEXLoading>();
        loading.content = Ui.Child(canvas, "Content");
        GameObject snow = Ui.Child(canvas, "Snowflakes");
        Set(loading, "animCtrl", snow.AddComponent<Animator>());
        Set(loading, "animEventList", snow.AddComponent<AnimationEventListener>());
        Set(loading, "raycastBlocker", Ui.Child(canvas, "RaycastBlocker"));
        GameObject frost = Ui.Child(canvas, "Frost");
        frost.AddComponent<FrostOverlay>().frost = frost.AddComponent<Image>();
        return loading;
    }

    /// <summary>
    /// Scene 1: the services and popups that last for the whole run.
    /// </summary>
    public static void PersistentScene()
    {
        var root = new GameObject("PersistentCanvas");
        GameObject music = Ui.Child(root, "Music");
        BgMusicManager bgMusic = music.AddComponent<BgMusicManager>();
        bgMusic.s1 = Ui.Child(music, "Source1").AddComponent<StudioAudioSource>();
        bgMusic.s2 = Ui.Child(music, "Source2").AddComponent<StudioAudioSource>();
        bgMusic.s1.music = bgMusic.s2.music = true;
        bgMusic.winClips = new[] { new AudioClip { name = "Win" } };
        bgMusic.menuMusic = new AudioClip { name = "Menu" };
        bgMusic.mapMusic = new AudioClip { name = "Map" };
        bgMusic.inGameMusic1 = new AudioClip { name = "InGame_1" };
        Ui.Child(root, "BaseManager").AddComponent<BaseManager>().ingameEffect.victory = new[] { new AudioClip { name = "Victory" } };
        SpriteLoader sprites = Ui.Child(root, "SpriteLoader").AddComponent<SpriteLoader>();
        sprites.views = new SpriteLoader.GameView[UnlockManager.UNIQUE_WORLDS];
        for (int i = 0; i < sprites.views.Length; i++)
        {
            sprites.views[i] = new SpriteLoader.GameView { topBgName = "upper-beach" };
        }
        sprites.levelSprites = new[] { new SpriteLoader.LevelButtonThemeSet() };
        sprites.itemSprites.levelUp = new Sprite[3];
        sprites.emptyStar = new Sprite { name = "EmptyStar" };
        sprites.fillStar = new Sprite { name = "FilledStar" };
        foreach (var field in typeof(SpriteLoader.Effects).GetFields())
        {
            field.SetValue(sprites.effects, Engine.Prefab(() => new GameObject(field.Name)));
        }
        sprites.effects.gateWall = Engine.Prefab(GateWall);
        Ui.Child(root, "SpineLoader").AddComponent<SpineLoader>();
        Dialogs(root);
        BoostDialog(root);
        Characters(root);
        SocialRewards(root);
        Help(root);
        Themes(root);
        Toast(root);
        Popups(root);
        Rate(root);
        Unlock(root);
        Language(root);
        CrossPromo(root);
        PhotoUI photo = Ui.Child(root, "PhotoUI").AddComponent<PhotoUI>();
        photo.myTweener = Ui.Child(photo.gameObject, "Plane").AddComponent<PlaneTweener>();
        photo.photo = Ui.Child(photo.myTweener.gameObject, "Photo").AddComponent<Image>();
        Ui.Button(photo.myTweener.gameObject, "ClosePhoto").onClick.AddListener(photo.Close);
    }

    /// <summary>
    /// The scene's settings button and the panel it opens, which goes with the scene.
    /// </summary>
    public static Button SettingsButton(GameObject canvas)
    {
        SettingToggle settings = Settings(canvas);
        Button button = Ui.Button(canvas, "Settings");
        button.onClick.AddListener(() =>
        {
            settings.gameObject.SetActive(true);
            settings.Show(StudioPivot.None);
        });
        return button;
    }

    /// <summary>
    /// The rate prompt: its "RateDialogUI" prefab, with rate now and later.
    /// </summary>
    static void Rate(GameObject parent)
    {
        Ui.Child(parent, "RateDialog").AddComponent<RateDialog>();
        Engine.RegisterPrefab("RateDialogUI", () =>
        {
            var root = new GameObject("RateDialogUI");
            RateDialogUI ui = root.AddComponent<RateDialogUI>();
            Set(ui, "tweenObj", root.AddComponent<PlaneTweener>());
            ui.descriptionTxt = Ui.Text(root, "Description");
            ui.rewardedCoinsText = Ui.Child(root, "Coins").AddComponent<TMPro.TextMeshProUGUI>();
            Ui.Button(root, "RateNow").onClick.AddListener(ui.RateNow);
            Ui.Button(root, "Later").onClick.AddListener(ui.LaterClicked);
            return root;
        });
    }

    /// <summary>
    /// The "Unlocked!" popup: the Spine model or the boost icon, the title and the text.
    /// </summary>
    static void Unlock(GameObject parent)
    {
        GameObject root = Ui.Child(parent, "UnlockUI");
        root.AddComponent<StudioAudioSource>().clip = new AudioClip { name = "Unlock" };
        UnlockUI ui = root.AddComponent<UnlockUI>();
        ui.myTweener = Ui.Child(root, "Plane").AddComponent<PlaneTweener>();
        GameObject plane = ui.myTweener.gameObject;
        GameObject title = Ui.Child(plane, "Title");
        title.AddComponent<Text>();
        ui.titleText = title.AddComponent<G2UText>();
        ui.titleText.textId = Google2u.Localization.rowIds.ID_UNLOCKED;
        ui.descriptionText = Ui.Text(plane, "Description");
        Ui.Child(plane, "Boost").AddComponent<Image>().gameObject.AddComponent<BoostItem>();
        GameObject spine = Ui.Child(plane, "Spine");
        Set(ui, "spineParentObject", spine);
        Set(ui, "graphicsSpineAnim", Ui.Child(spine, "Skeleton").AddComponent<Spine.Unity.SkeletonGraphic>());
        Set(ui, "shadowObj", Ui.Child(spine, "Shadow"));
        foreach (string name in new[] { "ladyCharacter", "mainBoss", "miniBoss", "minion1", "minion2", "minion3" })
        {
            Set(ui, name, Ui.Child(spine, name));
        }
        Set(ui, "mogAudioSource", root.GetComponent<StudioAudioSource>());
        Ui.Button(plane, "CloseUnlock").onClick.AddListener(ui.Close);
    }

    /// <summary>
    /// The language popup and its "LanguageUIContent" prefab, one button a language.
    /// </summary>
    static void Language(GameObject parent)
    {
        Ui.Child(parent, "LanguagePopup").AddComponent<LanguagePopup>();
        Engine.RegisterPrefab("LanguageUIContent", () =>
        {
            var root = new GameObject("LanguageUIContent");
            root.AddComponent<PlaneTweener>();
            LanguageUIContent ui = root.AddComponent<LanguageUIContent>();
            ui.parent = Ui.Child(root, "Languages").transform;
            ui.parentScroll = ui.parent.gameObject.AddComponent<GridLayoutGroup>();
            Button template = Ui.Button(root, "LanguageButton");
            ui.buttonPrefab = template.gameObject.AddComponent<LanguageButton>();
            ui.buttonPrefab.displayText = template.GetComponentInChildren<StudioText>(true);
            Ui.Button(root, "CloseLanguage").onClick.AddListener(ui.Close);
            return root;
        });
    }

    /// <summary>
    /// The settings panel: music, sound and notification switches, close and exit.
    /// </summary>
    public static SettingToggle Settings(GameObject parent)
    {
        GameObject panel = Ui.Child(parent, "Settings");
        panel.SetActive(false);
        panel.AddComponent<PlaneTweener>();
        SettingToggle settings = panel.AddComponent<SettingToggle>();
        settings.MusicToggle = Toggle(panel, "Music", settings.SetMusicEnable);
        settings.SoundToggle = Toggle(panel, "Sound", settings.SetSoundEnable);
        settings.NotificationToggle = Toggle(panel, "Notifications", settings.SetNotificationEnable);
        settings.musicInGameToggle = Toggle(panel, "MusicInGame", settings.SetMusicEnable);
        settings.soundInGameToggle = Toggle(panel, "SoundInGame", settings.SetSoundEnable);
        settings.RecordingToggle = Toggle(panel, "Recording", settings.SetRecordingEnable);
        settings.LanguageButton = Ui.Button(panel, "Language").gameObject;
        settings.LanguageButton.AddComponent<LanguageUIButton>();
        settings.ContactUs = Ui.Child(panel, "ContactUs");
        settings.RateButton = Ui.Child(panel, "Rate");
        settings.GameRestartButton = Ui.Child(panel, "Restart");
        settings.helpButton = Ui.Button(panel, "Help").gameObject;
        settings.helpButton.AddComponent<HowToPlayHelpButton>();
        settings.soundToggleInGame = Ui.Child(panel, "SoundToggleInGame");
        settings.soundToggleOld = Ui.Child(panel, "SoundToggleOld");
        settings.watchIntro = Ui.Child(panel, "WatchIntro");
        settings.CrossPromo = Ui.Button(panel, "CrossPromo").gameObject.AddComponent<AppPromoAdButton>();
        settings.CrossPromo.gameObject.SetActive(false);
        Set(settings, "notificationToggleObj", Ui.Child(panel, "NotificationToggle"));
        Set(settings, "disableTouchScroller", panel.AddComponent<DisableTouchScroller>());
        Set(settings, "stopTime", panel.AddComponent<StopTime>());
        Set(settings, "levelNumber", Ui.Child(panel, "LevelNumber"));
        Set(settings, "levelTxt", Ui.Text(panel, "LevelText"));
        GameObject exit = Ui.Button(panel, "Exit").gameObject;
        Set(exit.AddComponent<SettingExitButton>(), "buttonText", exit.GetComponentInChildren<StudioText>(true));
        Set(exit.GetComponent<SettingExitButton>(), "icons", new[] { Ui.Child(exit, "QuitIcon"), Ui.Child(exit, "BackIcon") });
        settings.ExitButton = exit;
        GameObject close = Ui.Button(panel, "CloseSettings").gameObject;
        close.AddComponent<SettingCloseButton>().myTweener = panel.GetComponent<PlaneTweener>();
        FbSettingButton facebook = Ui.Button(panel, "FbSetting").gameObject.AddComponent<FbSettingButton>();
        facebook.photo = facebook.GetComponent<Image>();
        facebook.frame = Ui.Child(facebook.gameObject, "Frame").AddComponent<Image>();
        facebook.connectText = facebook.GetComponentInChildren<StudioText>(true);
        Ui.Button(panel, "Leaderboard").gameObject.AddComponent<LeaderboardButton>();
        Ui.Button(panel, "Achievements").gameObject.AddComponent<AchievementsButton>();
        Ui.Button(panel, "LifeNotification").gameObject.AddComponent<LifeNotificationToggleButton>();
        Ui.Button(panel, "SpinNotification").gameObject.AddComponent<SpinWheelNotificationToggleButton>();
        Ui.Button(panel, "BonusNotification").gameObject.AddComponent<BonusLevelNotificationToggleButton>();
        return settings;
    }

    /// <summary>
    /// The free social rewards: one button an action, and the reward waiting to be collected.
    /// </summary>
    static void SocialRewards(GameObject parent)
    {
        GameObject root = Ui.Child(parent, "SocialRewards");
        SocialRewardsUI ui = root.AddComponent<SocialRewardsUI>();
        ui.myTweener = Ui.Child(root, "Plane").AddComponent<PlaneTweener>();
        foreach (RewardAction action in Enum.GetValues(typeof(RewardAction)))
        {
            GameObject go = Ui.Button(ui.myTweener.gameObject, action.ToString()).gameObject;
            SocialRewardActionButton button = go.AddComponent<SocialRewardActionButton>();
            button.action = action;
            button.rewardQuantity = go.GetComponentInChildren<StudioText>(true);
            button.rewardImg = Ui.Child(go, "RewardIcon").AddComponent<Image>();
            Set(button, "parentButton", go);
            Set(button, "rewardButton", go);
            Set(button, "rewardImage", button.rewardImg.gameObject);
        }
        GameObject collect = Ui.Button(ui.myTweener.gameObject, "CollectSocialReward").gameObject;
        CollectReward reward = collect.AddComponent<CollectReward>();
        reward.quantityText = collect.GetComponentInChildren<StudioText>(true);
        Ui.Button(ui.myTweener.gameObject, "CloseSocialRewards").onClick.AddListener(ui.Close);
    }

    static CustomToggle Toggle(GameObject parent, string name, UnityEngine.Events.UnityAction<bool> changed)
    {
        CustomToggle toggle = Ui.Button(parent, name).gameObject.AddComponent<CustomToggle>();
        toggle.onImage = Ui.Child(toggle.gameObject, "On");
        toggle.offImage = Ui.Child(toggle.gameObject, "Off");
        toggle.onValueChanged.AddListener(changed);
        return toggle;
    }

    /// <summary>
    /// The popup canvas: the gem shop, the life shop and the friends board.
    /// </summary>
    public static PopupCanvas Popups(GameObject parent)
    {
        PopupCanvas popups = Ui.Child(parent, "PopupCanvas").AddComponent<PopupCanvas>();
        popups.canvas = popups.gameObject.AddComponent<Canvas>();

        GameObject shopRoot = Ui.Child(popups.gameObject, "Shop");
        GameObject shopPlane = Ui.Child(shopRoot, "Plane");
        ShopUI shop = shopRoot.AddComponent<ShopUI>();
        shop.myTweener = shopPlane.AddComponent<PlaneTweener>();
        shop.gemCounter = Gems(shopPlane, false).AddComponent<TweenMe>();
        GameObject footer = Ui.Child(shopPlane, "SaleFooter");
        footer.SetActive(false);
        shop.saleFooter = footer.AddComponent<TweenMe>();
        footer.AddComponent<SaleFooter>();
        Ui.Text(footer, "FooterText");
        shop.hostSkeletons = new[] { Ui.Child(shopPlane, "Host").AddComponent<Spine.Unity.SkeletonGraphic>() };
        foreach (string sku in new[] { "CoinsSmall", "CoinsMedium", "CoinsLarge", "CoinsExtraLarge", "CoinsExtraExtraLarge", "LevelUp" })
        {
            GameObject row = Ui.Button(shopPlane, sku).gameObject;
            InAppItem item = sku == "LevelUp" ? row.AddComponent<LevelUpShop>() : row.AddComponent<InAppItem>();
            item.productId = sku;
            item.price = Ui.Child(item.gameObject, "Price").AddComponent<TMPro.TextMeshProUGUI>();
            item.count = Ui.Child(item.gameObject, "Count").AddComponent<TMPro.TextMeshProUGUI>();
            item.preSaleCount = Ui.Child(Ui.Child(item.gameObject, "PreSale"), "Count").AddComponent<TMPro.TextMeshProUGUI>();
            item.icon = Ui.Child(item.gameObject, "Icon").AddComponent<Image>();
            item.hangerDiscount = Ui.Child(item.gameObject, "Hanger").AddComponent<SaleItem>();
            Ui.Text(item.hangerDiscount.gameObject, "Percent");
        }
        Ui.Button(shopPlane, "Restore").gameObject.AddComponent<RestoreButtonIos>();
        Ui.Button(shopPlane, "CloseShop").onClick.AddListener(shop.Close);
        popups.shop = shop;

        GameObject lifePlane = Ui.Child(popups.gameObject, "LifeShop");
        lifePlane.AddComponent<PlaneTweener>();
        BuyLifeUI life = lifePlane.AddComponent<BuyLifeUI>();
        life.costText = Ui.Text(lifePlane, "Cost");
        life.lifeCount = Ui.Text(lifePlane, "Lives");
        life.timerStatement = Ui.Text(lifePlane, "TimerStatement");
        life.description = Ui.Text(lifePlane, "Description");
        life.buyButton = Ui.Button(lifePlane, "BuyLife").gameObject;
        life.buyButton.GetComponent<Button>().onClick.AddListener(life.BuyLife);
        Ui.Button(lifePlane, "CloseLifeShop").onClick.AddListener(life.Close);
        Set(life, "titleText", Ui.Text(lifePlane, "Title"));
        Set(life, "timerTxt", Ui.Text(lifePlane, "Timer"));
        life.heartTimer = Ui.Child(lifePlane, "HeartTimer");
        life.heartNotification = Ui.Child(lifePlane, "HeartNotification");
        life.heartPurchase = Ui.Child(lifePlane, "HeartPurchase");
        life.popupPosition = Ui.Child(lifePlane, "Popup").GetComponent<RectTransform>();
        popups.lifeShop = life;

        GameObject canvas = Ui.Child(popups.gameObject, "FriendsBoardCanvas");
        GameObject board = Ui.Child(canvas, "FriendsBoard");
        popups.studiosLeaderboardPlane = board.AddComponent<PlaneTweener>();
        StudiosLBCanvas friends = board.AddComponent<StudiosLBCanvas>();
        friends.myScrollBar = board.AddComponent<ScrollRect>();
        friends.BG = Ui.Child(board, "BG");
        friends.parent = Ui.Child(board, "Friends").transform;
        friends.connectFbButton = Ui.Button(board, "ConnectFb").transform;
        friends.connectFbButton.gameObject.AddComponent<FbLoginButton>();
        friends.friendPrefab = FriendRow(friends.parent.gameObject);
        Set(friends, "fbCanvas", canvas.AddComponent<Canvas>());
        return popups;
    }

    /// <summary>
    /// The Facebook gifts: asking friends, and the gift list the gift button opens from its
    /// "FbGiftsUI" prefab.
    /// </summary>
    static void FbGifts(GameObject map)
    {
        AskFriendButton ask = Ui.Button(map, "AskFriend").gameObject.AddComponent<AskFriendButton>();
        ask.icon = Ui.Child(ask.gameObject, "Icon").AddComponent<Image>();
        Button giftButton = Ui.Button(map, "FbGifts");
        giftButton.gameObject.AddComponent<Animation>();
        giftButton.gameObject.AddComponent<FbGiftButton>().parent = map.transform;
        Engine.RegisterPrefab("FbGiftsUI", () =>
        {
            var root = new GameObject("FbGiftsUI");
            FbGiftsUI ui = root.AddComponent<FbGiftsUI>();
            ui.noGifts = Ui.Child(root, "NoGifts");
            ui.prefabParent = Ui.Child(root, "Gifts").transform;
            Button accept = Ui.Button(root, "AcceptGifts");
            accept.onClick.AddListener(ui.AcceptAwardGifts);
            ui.acceptParent = accept.transform;
            Button send = Ui.Button(root, "SendGifts");
            send.onClick.AddListener(ui.AcceptSendGifts);
            ui.sendParent = send.transform;
            GameObject item = Ui.Child(ui.prefabParent.gameObject, "Gift");
            FbGiftItem gift = item.AddComponent<FbGiftItem>();
            gift.bground = item.AddComponent<Image>();
            gift.playerPhoto = Ui.Child(item, "Photo").AddComponent<Image>();
            gift.playerName = Ui.Text(item, "Name");
            gift.playerName.gameObject.AddComponent<TruncateName>();
            gift.message = Ui.Text(item, "Message");
            Button action = Ui.Button(item, "Action");
            action.onClick.AddListener(gift.ButtonClicked);
            gift.actionImage = action.GetComponent<Image>();
            ui.giftItemPrefab = gift;
            Ui.Button(root, "CloseGifts").onClick.AddListener(root.AddComponent<TweenMe>().CloseDisable);
            return root;
        });
    }

    /// <summary>
    /// A friend's row on the board or avatar on the map: photo, crown, frame, score, name and level
    /// star; a tap invites or pokes.
    /// </summary>
    static StudiosLBFriendUI FriendRow(GameObject parent)
    {
        GameObject friend = Ui.Button(parent, "Friend").gameObject;
        StudiosLBFriendUI row = friend.AddComponent<StudiosLBFriendUI>();
        friend.GetComponent<Button>().onClick.AddListener(row.FriendClicked);
        row.photo = Ui.Child(friend, "Photo").AddComponent<Image>();
        row.crown = Ui.Child(friend, "Crown").AddComponent<Image>();
        row.crown.gameObject.SetActive(false);
        row.scoreText = Ui.Text(friend, "Score");
        GameObject frame = Ui.Child(friend, "Frame");
        row.frame = frame.AddComponent<FriendFrame>();
        row.frame.frame = frame.AddComponent<Image>();
        row.nameText = Ui.Text(friend, "Name").gameObject.AddComponent<TruncateName>();
        row.alternatePhotoText = Ui.Text(friend, "AlternatePhoto").gameObject.AddComponent<TruncateName>();
        GameObject star = Ui.Child(friend, "Star");
        star.AddComponent<Image>();
        Ui.Text(star, "Level");
        Ui.Child(star, "Message").AddComponent<Image>();
        row.star = star.AddComponent<LBStar>();
        row.ropeObj = Ui.Child(friend, "Rope");
        return row;
    }

    public static StudioDialog Dialogs(GameObject parent)
    {
        GameObject prefab = Engine.Prefab(() =>
        {
            var panel = new GameObject("Dialog");
            StudioDialogButton dialog = panel.AddComponent<StudioDialogButton>();
            dialog.titleText = Ui.Text(panel, "Title");
            dialog.messageText = Ui.Text(panel, "Message");
            dialog.buttonTemplate = Ui.Button(Ui.Child(panel, "Buttons"), "Button");
            return panel;
        });
        StudioDialog dialogs = Ui.Child(parent, "Dialogs").AddComponent<StudioDialog>();
        dialogs.dialogPrefab = prefab.GetComponent<StudioDialogButton>();
        return dialogs;
    }

    /// <summary>
    /// The boost dialog: picks pre-level boosts, sells boost packs and shows their effects.
    /// </summary>
    static void BoostDialog(GameObject parent)
    {
        GameObject root = Ui.Child(parent, "BoostDialog");
        BoostDialogUI dialog = root.AddComponent<BoostDialogUI>();
        dialog.content = Ui.Child(root, "Content").AddComponent<PlaneTweener>();
        dialog.titleText = Ui.Text(dialog.content.gameObject, "Title");
        dialog.descriptionText = Ui.Text(dialog.content.gameObject, "Description");
        dialog.icon = Ui.Child(dialog.content.gameObject, "Icon").AddComponent<Image>();
        foreach (int count in new[] { 1, 5, 10 })
        {
            BuyBoostItemUI item = Ui.Button(dialog.content.gameObject, "BuyBoost" + count).gameObject.AddComponent<BuyBoostItemUI>();
            item.count = count;
            item.icon = Ui.Child(item.gameObject, "Icon").AddComponent<Image>();
            item.counterText = Ui.Child(item.gameObject, "Count").AddComponent<TMPro.TextMeshProUGUI>();
            item.costText = Ui.Child(item.gameObject, "Cost").AddComponent<TMPro.TextMeshProUGUI>();
        }
        Ui.Button(dialog.content.gameObject, "CloseBoost").onClick.AddListener(dialog.ClosePressed);
        dialog.coins = Ui.Child(root, "Coins").AddComponent<TweenMe>();
        dialog.imgPrefab = Ui.Child(root, "FlyingIcon");
        dialog.imgPrefab.AddComponent<Image>();
        dialog.imgPrefab.SetActive(false);
        Set(dialog, "boostPower_PlusBalls", Engine.Prefab(() =>
        {
            var power = new GameObject("BoostPowerPlusBalls");
            BonusBubbleEffect effect = power.AddComponent<BonusBubbleEffect>();
            Set(effect, "min_delay", 0.1f);
            Set(effect, "duration", 1f);
            Set(effect, "startPosition", Ui.Child(power, "Start").transform);
            Set(effect, "endPosition", Ui.Child(power, "End").transform);
            Set(effect, "particleEffect", Ui.Child(power, "Particles"));
            var bubbles = new System.Collections.Generic.List<_TweenPosition>();
            for (int i = 0; i < AppConfig.PLUS_BALLS_BOOST_BALLS; i++)
            {
                bubbles.Add(TweenPath(Ui.Child(power, "Bubble" + i), 1));
            }
            Set(effect, "tweeners", bubbles);
            return power;
        }));
        foreach (string power in new[] { "Arrow", "DoubleScore", "ThreeBubble", "Splash" })
        {
            Set(dialog, "boostPower_" + power, Engine.Prefab(() => new GameObject("BoostPower" + power)));
        }
    }

    /// <summary>
    /// The previews of every character, baby bird, enemy and animal, one shown at a time.
    /// </summary>
    static void Characters(GameObject parent)
    {
        GameObject root = Ui.Child(parent, "CharactersUI");
        CharactersUI ui = root.AddComponent<CharactersUI>();
        ui.randomChar = Ui.Child(root, "Random").AddComponent<RandomCharacterThemeDisplay>();
        foreach (CharacterTheme theme in Enum.GetValues(typeof(CharacterTheme)))
        {
            GameObject item = Ui.Child(root, theme.ToString());
            item.AddComponent<TweenMeNonUI>();
            item.AddComponent<CharacterThemeDisplayItem>().me = theme;
            Ui.Child(Ui.Child(item, "Holder"), "Skeleton").AddComponent<Spine.Unity.SkeletonAnimation>();
        }
        foreach (RescueBirdTheme theme in Enum.GetValues(typeof(RescueBirdTheme)))
        {
            Ui.Child(root, theme.ToString()).AddComponent<BabyBirdThemeDisplayItem>().me = theme;
        }
        foreach (EnemyTheme theme in Enum.GetValues(typeof(EnemyTheme)))
        {
            GameObject item = Ui.Child(root, theme.ToString());
            item.AddComponent<DragonThemeDisplayItem>().me = theme;
            Ui.Child(item, "Skeleton").AddComponent<Spine.Unity.SkeletonAnimation>();
        }
        foreach (Animals animal in Enum.GetValues(typeof(Animals)))
        {
            Ui.Child(root, animal.ToString()).AddComponent<AnimalItem>().me = animal;
        }
    }

    /// <summary>
    /// How to play, and the guide to boosters and bubbles with its content loaded on demand.
    /// </summary>
    static void Help(GameObject parent)
    {
        GameObject root = Ui.Child(parent, "HowToPlayHelp");
        HowToPlayHelp help = root.AddComponent<HowToPlayHelp>();
        help.myTweener = Ui.Child(root, "Plane").AddComponent<PlaneTweener>();
        GameObject plane = help.myTweener.gameObject;
        GameObject title = Ui.Child(plane, "HowToPlayTitle");
        title.AddComponent<Text>();
        help.howToPlay = title.AddComponent<G2UText>();
        help.howToPlay.textId = Google2u.Localization.rowIds.ID_HOW_TO_PLAY;
        help.birdHelp = Ui.Child(plane, "BirdHelp");
        help.birdHelp.AddComponent<Image>();
        help.birdHelp.AddComponent<ImageBlinker>();
        BirdHelp bird = help.birdHelp.AddComponent<BirdHelp>();
        bird.t1 = Ui.Text(help.birdHelp, "Line1");
        bird.t2 = Ui.Text(help.birdHelp, "Line2");
        bird.heading = Ui.Text(help.birdHelp, "Heading");
        Ui.Button(plane, "CloseHowToPlay").onClick.AddListener(help.Close);
        Ui.Button(plane, "BubbleGuide").gameObject.AddComponent<HelpScreenUIButton>();

        Ui.Child(parent, "HelpScreen").AddComponent<HelpScreenUI>();
        Engine.RegisterPrefab("HelpScreenContent", () =>
        {
            var content = new GameObject("HelpScreenContent");
            HelpScreenUIContent ui = content.AddComponent<HelpScreenUIContent>();
            ui.myTweener = Ui.Child(content, "Plane").AddComponent<PlaneTweener>();
            ui.manager = Ui.Child(ui.myTweener.gameObject, "List").AddComponent<ScrollableItemsManager>();
            ui.manager.content = ui.manager.transform;
            ui.manager.headerTemplate = Ui.Child(ui.manager.gameObject, "Header");
            Ui.Text(ui.manager.headerTemplate, "Text");
            ui.manager.itemTemplate = Ui.Child(ui.manager.gameObject, "Item");
            Ui.Text(ui.manager.itemTemplate, "Text");
            Ui.Child(ui.manager.itemTemplate, "Icon").AddComponent<Image>();
            Ui.Button(ui.myTweener.gameObject, "CloseHelp").onClick.AddListener(ui.Close);
            return content;
        });
    }

    /// <summary>
    /// The theme gallery: tabs, paging, the locked look and the select button.
    /// </summary>
    static void Themes(GameObject parent)
    {
        GameObject root = Ui.Child(parent, "ThemeUI");
        ThemeUI ui = root.AddComponent<ThemeUI>();
        ui.themePlane = Ui.Child(root, "Plane").AddComponent<PlaneTweener>();
        GameObject plane = ui.themePlane.gameObject;
        ui.titleTxt = Ui.Text(plane, "Title");
        ui.unlockImg = Ui.Child(plane, "UnlockFill").AddComponent<Image>();
        Set(ui, "unlockImgMat", new Material());
        Set(ui, "shadow", Ui.Child(plane, "Shadow"));
        Set(ui, "unlockFillCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        ui.lockedImg = Ui.Child(plane, "Locked").AddComponent<Image>();
        ui.nameText = Ui.Text(plane, "Name");
        ui.lockObj = Ui.Child(plane, "Lock");
        ui.lockDesc = Ui.Text(ui.lockObj, "LockText");
        ui.selectObj = Ui.Button(plane, "SelectTheme").gameObject;
        ui.selectObj.GetComponent<Button>().onClick.AddListener(ui.SelectClicked);
        ui.selectedObj = Ui.Child(plane, "Selected");
        Ui.Button(plane, "NextTheme").onClick.AddListener(ui.Next);
        Ui.Button(plane, "PrevTheme").onClick.AddListener(ui.Prev);
        Ui.Button(plane, "CloseTheme").onClick.AddListener(ui.Close);
        foreach (ThemeUI.TabType tab in new[] { ThemeUI.TabType.CHARACTER, ThemeUI.TabType.BABY_BIRD, ThemeUI.TabType.DRAGON, ThemeUI.TabType.ANIMALS })
        {
            Ui.Button(plane, "Tab" + tab).gameObject.AddComponent<TabButton>().myType = tab;
        }
        GameObject preview = Ui.Child(plane, "Preview");
        preview.AddComponent<TweenMe>();
        Set(ui, "skeletonGraphicsAnim", Ui.Child(preview, "Skeleton").AddComponent<Spine.Unity.SkeletonGraphic>());
        Set(ui, "randomChar", Ui.Child(plane, "RandomPreview").AddComponent<RandomCharacterThemeDisplay>());
    }

    public static StudioToast Toast(GameObject parent)
    {
        StudioToast toast = Ui.Child(parent, "Toast").AddComponent<StudioToast>();
        toast.panel = Ui.Child(toast.gameObject, "Panel");
        toast.message = Ui.Text(toast.panel, "Message");
        toast.panel.SetActive(false);
        return toast;
    }

    /// <summary>
    /// Scene 3: home, with its Play and Facebook buttons.
    /// </summary>
    public static void HomeScene()
    {
        var canvas = new GameObject("HomeCanvas");
        HomeCanvas home = canvas.AddComponent<HomeCanvas>();
        Button facebook = Ui.Button(canvas, "FbLogin");
        facebook.onClick.AddListener(home.FbLogin);
        Set(home, "FbLoginButton", facebook.gameObject);
        Button info = Ui.Button(canvas, "FbInfo");
        info.onClick.AddListener(home.ShowFbConnectInfo);
        Set(home, "fBInfoButton", info.gameObject);
        Set(home, "tipText", Ui.Text(canvas, "Tip"));
        home.loginMenu = Ui.Child(canvas, "Menu").AddComponent<CanvasGroup>();
        Button play = Ui.Button(home.loginMenu.gameObject, "Play");
        play.onClick.AddListener(home.Play);
        GameObject connect = Ui.Child(canvas, "FBConnectUI");
        FBConnectUI connectUI = connect.AddComponent<FBConnectUI>();
        connectUI.tweener = Ui.Child(connect, "Plane").AddComponent<PlaneTweener>();
        connectUI.connectButton = Ui.Button(connectUI.tweener.gameObject, "Connect");
        connectUI.tweener.gameObject.SetActive(false);
        Ui.Button(canvas, "MyPhoto").gameObject.AddComponent<MyPhotoButton>();
        Ui.Button(canvas, "AddFbFriend").gameObject.AddComponent<AddFbFriendButton>();
        Ui.Child(canvas, "PlusOne").AddComponent<PlusOneButton>();
        Ui.Child(canvas, "GameServiceData").AddComponent<GameServiceData>();
        Ui.Child(canvas, "HideLeaderboard").AddComponent<HideStudiosLeaderboard>();
        MenuButtonsUI menu = new GameObject("MenuButtons").AddComponent<MenuButtonsUI>();
        menu.menu = Ui.Child(menu.gameObject, "Panel").AddComponent<TweenMe>();
        Ui.Button(canvas, "Menu").onClick.AddListener(menu.Show);
        Ui.Button(menu.menu.gameObject, "CloseMenu").onClick.AddListener(menu.Close);
        SettingsButton(canvas);
        Lives(canvas);
        Gems(canvas, true);
    }

    /// <summary>
    /// The lives counter, the refill timer and the button to the life shop.
    /// </summary>
    static void Lives(GameObject canvas)
    {
        GameObject root = Ui.Button(canvas, "Lives").gameObject;
        root.AddComponent<BuyLifeButton>();
        LifeTimer timer = root.AddComponent<LifeTimer>();
        timer.lifeCountText = Ui.Text(root, "LifeCount");
        timer.lifeCountText.gameObject.AddComponent<LifeCounter>();
        GameObject text = Ui.Child(root, "LifeTimer");
        text.AddComponent<Text>();
        timer.lifeTimerText = text.AddComponent<UnicodeManualText>();
        timer.heartIcon = Ui.Child(root, "Heart").AddComponent<Image>();
        timer.normalIcon = new Sprite { name = "Heart" };
        timer.infiniteIcon = new Sprite { name = "InfiniteHeart" };
    }

    /// <summary>
    /// The gem balance, and on home and the map the "+" that opens the gem shop.
    /// </summary>
    static GameObject Gems(GameObject parent, bool plus)
    {
        GameObject root = Ui.Child(parent, "Gems");
        GameObject count = Ui.Child(root, "GemCount");
        count.AddComponent<Text>();
        count.AddComponent<GemCounter>();
        if (plus)
        {
            Ui.Button(root, "BuyGems").gameObject.AddComponent<PopupTypeButton>().myType = PopupCanvas.PopupType.DIAMOND_SHOP;
        }
        return root;
    }

    /// <summary>
    /// Scene 4: the map, its camera and the play card of a level.
    /// </summary>
    public static void MapScene()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 7.68f;
        var map = new GameObject("Map");
        map.AddComponent<TouchScroller>();
        map.AddComponent<ShowAdPopup>();
        LevelSelectController select = map.AddComponent<LevelSelectController>();
        select.MapCanvas = Ui.Child(map, "MapCanvas").transform;
        select.worldManager = Ui.Child(select.MapCanvas.gameObject, "Worlds").AddComponent<MapWorldManager>();
        select.branchPairSetup = Ui.Child(map, "Branches").AddComponent<BranchPairSetup>();
        select.branchPairSetup.MapAchievementBoxPrefab = Engine.Prefab(() =>
        {
            var box = new GameObject("AchievementBox");
            Set(box.AddComponent<MapAchievementBox>(), "animator", box.AddComponent<Animator>());
            return box;
        });
        select.SquirrelIcon = Ui.Child(map, "LevelMarker");
        select.SquirrelIcon.AddComponent<MovingQueue>();
        select.PlayButtonLayover = Ui.Child(map, "PlayLayover");
        select.toPlayClick = select.PlayButtonLayover.AddComponent<Animation>();
        GameObject card = Ui.Child(map, "PlayCard");
        select.PlayMenuUI = card.AddComponent<PlaneTweener>();
        select.LevelText = Ui.Child(card, "Level").AddComponent<TMPro.TextMeshProUGUI>();
        GameObject scorePanel = Ui.Child(Ui.Child(Ui.Child(card, "ScorePanel"), "Frame"), "Row");
        select.highScoreText = Ui.Child(scorePanel, "HighScore").AddComponent<TMPro.TextMeshProUGUI>();
        select.HighestStars = new[] { Ui.Child(card, "Star1"), Ui.Child(card, "Star2"), Ui.Child(card, "Star3") };
        Ui.Button(card, "Play").onClick.AddListener(select.PlayGame);
        ShowStudiosLeaderboard board = Ui.Child(card, "ShowLeaderboard").AddComponent<ShowStudiosLeaderboard>();
        board.showOnlyIfFBConnected = true;
        board.addDelay = 1f;
        GameObject boosts = Ui.Child(card, "Boosts");
        boosts.AddComponent<Image>();
        foreach (BoostType type in new[] { BoostType.Arrow, BoostType.ThreeBubbles, BoostType.DoubleScore, BoostType.PlusBalls, BoostType.Splash })
        {
            GameObject go = Ui.Button(boosts, type.ToString()).gameObject;
            go.transform.GetChild(0).name = "Lock";
            BoostButton boost = go.AddComponent<BoostButton>();
            boost.myBoost = type;
            boost.counterObj = Ui.Child(go, "Counter");
            boost.counterText = Ui.Text(boost.counterObj, "Count");
            boost.selectedObj = Ui.Child(go, "Selected");
        }
        Ui.Button(card, "Close").onClick.AddListener(select.ClosePlayDialog);
        select.lifeInfo = Ui.Child(map, "LifeInfo").AddComponent<TweenMe>();
        select.lifeSpawnerIconParent = Ui.Child(map, "LifeIcons").transform;
        GameObject heart = Ui.Child(select.lifeSpawnerIconParent.gameObject, "FlyingHeart");
        Ui.Child(heart, "Heart");
        heart.AddComponent<CanvasGroup>();
        select.lifeSpawnerIcon = heart.AddComponent<MoveMeManipulated>();
        select.lifeSpawnerIcon.destination = select.PlayButtonLayover.transform;
        select.lifeSpawnerIcon.travelTime = 0.5f;
        select.lifeSpawnerIcon.destroyOnReach = false;
        MapButtons(map);
        SettingsButton(map);
        Lives(map);
        Gems(map, true);
        Ui.Child(map, "HideLeaderboard").AddComponent<HideStudiosLeaderboard>();
        MapSocial(map);
    }

    /// <summary>
    /// The map's stars, friends, sale and featured product, and the tutorial panel.
    /// </summary>
    static void MapSocial(GameObject map)
    {
        TotalStarButton stars = Ui.Button(map, "TotalStars").gameObject.AddComponent<TotalStarButton>();
        GameObject counter = Ui.Child(stars.gameObject, "Counter");
        counter.AddComponent<Text>();
        stars.counter = counter.AddComponent<TotalStarsCounter>();
        StudiosFriendsMap friends = Ui.Child(map, "FriendsMap").AddComponent<StudiosFriendsMap>();
        friends.friendPrefab = FriendRow(friends.gameObject);

        GameObject sale = Ui.Button(map, "Sale").gameObject;
        sale.AddComponent<LayoutElement>();
        GameObject backup = Ui.Button(map, "SaleBackup").gameObject;
        SaleAdButton saleButton = sale.AddComponent<SaleAdButton>();
        saleButton.sale = Ui.Text(sale, "Percent");
        saleButton.content = Ui.Child(sale, "Content");
        saleButton.backupButton = backup;
        Set(saleButton, "unlockMaterial", new Material());
        Set(saleButton, "lockMaterial", new Material());
        Set(saleButton, "footer", Ui.Child(sale, "Footer"));
        IAPProductAdButton product = Ui.Button(map, "FeaturedProduct").gameObject.AddComponent<IAPProductAdButton>();
        product.remainingTime = Ui.Text(product.gameObject, "RemainingTime");
        product.spawner = Ui.Child(product.gameObject, "Sparkles").AddComponent<PrefabSpawner>();
        product.spawner.prefab = Engine.Prefab(() => new GameObject("Sparkle"));
        Set(product, "unlockMaterial", new Material());
        Set(product, "lockMaterial", new Material());
        Set(product, "footer", Ui.Child(product.gameObject, "Footer"));

        FbGifts(map);

        GameObject tutorial = Ui.Child(map, "Tutorial");
        Set(Ui.Button(tutorial, "TutorialBoost").gameObject.AddComponent<TutorialBoostButton>(), "myBoost", BoostType.Arrow);
        SpawnResourceUI info = Ui.Button(tutorial, "TutorialInfo").gameObject.AddComponent<SpawnResourceUI>();
        info.parent = tutorial.transform;
        info.resourcePath = "TutorialDescription";
        Engine.RegisterPrefab(info.resourcePath, () =>
        {
            var panel = new GameObject("TutorialDescription");
            TutorialDescription description = panel.AddComponent<TutorialDescription>();
            description.header = Ui.Text(panel, "Header");
            description.text = Ui.Text(panel, "Text");
            Ui.Button(panel, "CloseTutorial").onClick.AddListener(panel.AddComponent<TweenMe>().CloseDisable);
            return panel;
        });
    }

    /// <summary>
    /// The map's feature buttons: spin wheel, timed gift, quest and bonus level.
    /// </summary>
    static void MapButtons(GameObject map)
    {
        GameObject popups = Ui.Child(map, "MapPopups");
        map.AddComponent<BubbleHolder>().BubbleSprites = new Sprite[] { null, null, null };
        map.AddComponent<BonusUIController>();
        Set(map.GetComponent<BonusUIController>(), "popupParent", popups.transform);

        Button spin = Ui.Button(map, "SpinWheel");
        SpinWheelButton spinButton = spin.gameObject.AddComponent<SpinWheelButton>();
        spinButton.parent = popups.transform;
        Set(spinButton, "rotatingAnim", Ui.Child(spin.gameObject, "Rays").AddComponent<RotatingBackground>());

        Ui.Button(map, "Themes").gameObject.AddComponent<ThemeButton>();
        foreach (RewardType reward in new[] { RewardType.GOLD, RewardType.LIFE })
        {
            GameObject free = Ui.Button(map, reward == RewardType.GOLD ? "FreeSocialRewards" : "FreeLives").gameObject;
            FreeSocialRewardsButton freeRewards = free.AddComponent<FreeSocialRewardsButton>();
            freeRewards.content = Ui.Child(free, "Content");
            freeRewards.reward = reward;
            Set(freeRewards, "rewardText", Ui.Child(freeRewards.content, "Reward").AddComponent<TMPro.TextMeshProUGUI>());
            free.GetComponent<Button>().onClick.AddListener(freeRewards.ButtonClicked);
        }
        GameObject video = Ui.Button(map, "RewardedVideo").gameObject;
        RewardedVideoGiftButton videoButton = video.AddComponent<RewardedVideoGiftButton>();
        videoButton.coins = video.GetComponentInChildren<StudioText>(true);
        videoButton.preRollParent = popups.transform;
        videoButton.fourthCounterButton = Ui.Child(map, "FourthCounter");
        Button quest = Ui.Button(map, "Quest");
        quest.gameObject.AddComponent<QuestButton>().parent = popups.transform;

        Button bonus = Ui.Button(map, "Bonus");
        BonusButton bonusButton = bonus.gameObject.AddComponent<BonusButton>();
        Set(bonusButton, "timerText", bonus.GetComponentInChildren<StudioText>(true));
        bonus.onClick.AddListener(bonusButton.ButtonClicked);

        Button gift = Ui.Button(map, "LocalGift");
        LocalGiftUI localGift = gift.gameObject.AddComponent<LocalGiftUI>();
        gift.onClick.AddListener(localGift.ButtonClicked);
        GameObject timer = Ui.Child(Ui.Child(gift.gameObject, "TimerPanel"), "Timer");
        timer.AddComponent<Text>();
        Set(localGift, "timerText", timer.AddComponent<UnicodeManualText>());
        Set(localGift, "anim", gift.gameObject.AddComponent<Animation>());
        Set(localGift, "footer", Ui.Child(gift.gameObject, "Footer"));
        GameObject window = Ui.Child(popups, "FreeGift");
        window.SetActive(false);
        FreeGiftUI freeGift = window.AddComponent<FreeGiftUI>();
        freeGift.localGift = localGift;
        freeGift.boxes = new GiftBox[3];
        for (int i = 0; i < 3; i++)
        {
            Button boxButton = Ui.Button(window, "GiftBox" + i);
            GiftBox box = boxButton.gameObject.AddComponent<GiftBox>();
            boxButton.onClick.AddListener(box.OnCollectReward);
            Set(box, "freeGiftUI", freeGift);
            Set(box, "animController", boxButton.gameObject.AddComponent<Animator>());
            GameObject reward = Ui.Child(boxButton.gameObject, "Reward");
            Set(box, "rewardObj", reward);
            Set(box, "rewardImage", Ui.Child(reward, "Icon").AddComponent<Image>());
            Set(box, "rewardQuantityText", Ui.Child(reward, "Quantity").AddComponent<TMPro.TextMeshProUGUI>());
            Set(box, "button", boxButton);
            freeGift.boxes[i] = box;
        }
        Set(localGift, "giftWindowUI", freeGift);
        Gifts(map);
    }

    /// <summary>
    /// The gifts' flight from where they are won to their counters.
    /// </summary>
    static void Gifts(GameObject map)
    {
        GameObject root = Ui.Child(map, "GiftUI");
        GiftUI gifts = root.AddComponent<GiftUI>();
        foreach (string name in new[] { "gem", "life", "bomb", "colorful", "arrow", "fireball", "snake", "plusBall" })
        {
            GameObject mover = Ui.Child(root, name + "Mover");
            mover.SetActive(false);
            Ui.Child(mover, "Particles");
            mover.AddComponent<CanvasGroup>();
            mover.AddComponent<StudioAudioSource>();
            mover.AddComponent<MoveMe>();
            typeof(GiftUI).GetField(name + "Mover").SetValue(gifts, mover);
            string destination = (name == "plusBall" ? "plusball" : name) + "Destination";
            typeof(GiftUI).GetField(destination).SetValue(gifts, Ui.Child(map, destination).transform);
        }
        gifts.giftBoostUI = Ui.Child(root, "GiftBoosts").AddComponent<TweenMe>();
        gifts.layover = Ui.Child(root, "Layover");
        GameObject bar = Ui.Child(map, "GiftTopBar");
        bar.AddComponent<Canvas>();
        bar.AddComponent<GraphicRaycaster>();
        gifts.giftTopBar = bar.AddComponent<TopBar>();
    }

    static GameObject SpinWheel()
    {
        var root = new GameObject("SpinWheelUI");
        GameObject plane = Ui.Child(root, "Plane");
        SpinWheelUI ui = root.AddComponent<SpinWheelUI>();
        ui.wheel = Ui.Child(plane, "Wheel").AddComponent<LuckyWheel>();
        ui.wheel.spinButton = Ui.Button(plane, "Spin");
        ui.wheel.spinButton.onClick.AddListener(ui.wheel.Spin);
        ui.buySpinButton = Ui.Button(plane, "BuySpin").gameObject.AddComponent<TweenMe>();
        ui.buySpinButton.GetComponent<Button>().onClick.AddListener(ui.BuySpinClicked);
        GameObject spinNow = Ui.Child(plane, "SpinNow");
        spinNow.AddComponent<Text>();
        G2UText spinNowText = spinNow.AddComponent<G2UText>();
        spinNowText.textId = Google2u.Localization.rowIds.ID_SPIN_NOW;
        ui.spinNowText = spinNowText;
        ui.nextFreeSpinText = Ui.Text(Ui.Child(plane, "FreeSpinTimer"), "NextFreeSpin");
        ui.buySpinPrice = Ui.Text(plane, "BuySpinPrice");
        Button close = Ui.Button(plane, "CloseSpinWheel");
        close.onClick.AddListener(ui.CloseSpinWheel);
        ui.close = close.gameObject.AddComponent<StudioButtonInteractable>();
        Set(ui, "spawnPoint", Ui.Child(plane, "SpawnPoint").transform);
        Set(ui, "spinWheelNotification", Ui.Child(plane, "Notification"));
        Set(ui, "spinUITween", root.AddComponent<PlaneTweener>());
        return root;
    }

    static GameObject Quest()
    {
        var root = new GameObject("StudioQuestUI");
        Ui.Button(root, "CloseQuest").onClick.AddListener(root.AddComponent<TweenMe>().CloseDisable);
        StudioQuestUI ui = root.AddComponent<StudioQuestUI>();
        ui.taskList = new StudioQuestTaskUI[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject row = Ui.Child(root, "Task" + i);
            StudioQuestTaskUI task = row.AddComponent<StudioQuestTaskUI>();
            task.icon = Ui.Child(row, "Icon").AddComponent<Image>();
            task.mission = Ui.Text(row, "Mission");
            task.progress = Ui.Text(row, "Progress");
            Set(task, "fill", Ui.Bar(row, "Bar"));
            ui.taskList[i] = task;
        }
        ui.rewardIcon = Ui.Child(root, "RewardIcon").AddComponent<Image>();
        ui.collectWinText = Ui.Text(root, "Collect");
        ui.rewardQuantity = Ui.Text(root, "RewardQuantity");
        ui.rewardButton = Ui.Button(root, "ClaimQuest");
        ui.rewardButton.onClick.AddListener(ui.ClaimReward);
        ui.footerText = Ui.Text(root, "Footer");
        ui.rewardSpawnPoint = Ui.Child(root, "RewardSpawn").transform;
        Set(ui, "popupPosition", Ui.Child(root, "Popup").GetComponent<RectTransform>());
        Set(ui, "collectedWinText", Ui.Text(root, "Collected"));
        return root;
    }

    static GameObject BonusPreRoll()
    {
        var root = new GameObject("BonusLevelPreroll");
        BonusPreRollUI ui = root.AddComponent<BonusPreRollUI>();
        Set(ui, "tweenMe", root.AddComponent<PlaneTweener>());
        GameObject play = Ui.Button(root, "PlayBonus").gameObject;
        play.GetComponent<Button>().onClick.AddListener(ui.PlayBonusLevel);
        Set(ui, "playBtn", play);
        GameObject buy = Ui.Button(root, "BuyBonus").gameObject;
        buy.GetComponent<Button>().onClick.AddListener(ui.PaidPlayBonusLevel);
        Set(ui, "buyBtn", buy);
        Set(ui, "priceTxt", Ui.Text(buy, "Price"));
        Set(ui, "timerTxt", Ui.Text(root, "Timer"));
        Set(ui, "timerBar", Ui.Bar(root, "TimerBar"));
        Set(ui, "notifyMe", Ui.Child(root, "NotifyMe"));
        Ui.Button(root, "CloseBonus").onClick.AddListener(ui.ButtonClosed);
        return root;
    }

    static GameObject BonusCollect()
    {
        var root = new GameObject("BonusCollectUI");
        root.AddComponent<PlaneTweener>();
        CollectBonusRewardUI ui = root.AddComponent<CollectBonusRewardUI>();
        GameObject coins = Ui.Child(root, "Coins");
        GameObject boosters = Ui.Child(root, "Boosters");
        coins.SetActive(false);
        boosters.SetActive(false);
        Set(ui, "coinGroup", coins);
        Set(ui, "boosterGroup", boosters);
        Set(ui, "boosterImg", Ui.Child(boosters, "Icon").AddComponent<Image>());
        Set(ui, "coinCountTxt", Ui.Child(coins, "Count").AddComponent<TMPro.TextMeshProUGUI>());
        Set(ui, "boosterCountTxt", Ui.Child(boosters, "Count").AddComponent<TMPro.TextMeshProUGUI>());
        GameObject timer = Ui.Child(root, "Timer");
        timer.AddComponent<Text>();
        Set(ui, "timerText", timer.AddComponent<UnicodeManualText>());
        Ui.Button(root, "CollectBonus").onClick.AddListener(ui.BtnCollectReward);
        return root;
    }

    /// <summary>
    /// A map world scene: twenty level buttons and the gate above them.
    /// </summary>
    public static void WorldScene()
    {
        var root = new GameObject("WorldRoot");
        MapWorld world = Ui.Child(root, "World").AddComponent<MapWorld>();
        world.content = Ui.Child(world.gameObject, "Content");
        world.levels = new SelectLevel[20];
        for (int i = 0; i < world.levels.Length; i++)
        {
            GameObject holder = Ui.Child(Ui.Child(world.content, "Pair" + i), "Holder");
            GameObject go = Ui.Child(holder, "Button");
            go.transform.localPosition = new Vector3(0f, i * 0.7f, 0f);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            SelectLevel level = go.AddComponent<SelectLevel>();
            level.btn = button;
            level.MapName = Ui.Text(go, "Number");
            level.bgroundSprite = Ui.Child(go, "Background").AddComponent<Image>();
            level.bgroundSprite.gameObject.AddComponent<Animation>();
            GameObject stars = Ui.Child(go, "Stars");
            stars.AddComponent<Image>();
            LevelStars starContainer = stars.AddComponent<LevelStars>();
            var starImages = new Image[3];
            for (int s = 0; s < 3; s++)
            {
                starImages[s] = Ui.Child(stars, "Star" + s).AddComponent<Image>();
                Ui.Child(starImages[s].gameObject, "Fill").AddComponent<Image>().gameObject.SetActive(false);
            }
            Set(starContainer, "stars", starImages);
            level.StarContainer = starContainer;
            Set(level, "starBase", Ui.Child(go, "StarBase"));
            world.levels[i] = level;
        }
        Ui.Child(world.gameObject, "Gate").AddComponent<GateItem>();
    }

    static GameObject GateWall()
    {
        var wall = new GameObject("GateWall");
        GameObject parts = Ui.Child(wall, "Parts");
        Ui.Child(parts, "Left");
        Ui.Child(parts, "Right");
        Ui.Child(parts, "ComingSoon");
        Ui.Child(wall, "Text").AddComponent<TMPro.TextMeshPro>();
        GameObject opening = Ui.Child(wall, "Opening");
        opening.AddComponent<AnimationEventListener>();
        opening.AddComponent<Animator>();
        Ui.Child(opening, "Dust").AddComponent<Animator>().enabled = false;
        return wall;
    }

    /// <summary>
    /// A player character's prefab (Resources/Players/...).
    /// </summary>
    static GameObject Character()
    {
        var character = new GameObject("Character");
        character.AddComponent<StudioAudioSource>();
        CharacterItem item = character.AddComponent<CharacterItem>();
        Set(item, "spineAnimation", Ui.Child(character, "Spine").AddComponent<Spine.Unity.SkeletonAnimation>());
        Set(item, "audioSource", character.GetComponent<StudioAudioSource>());
        Set(item, "shadow", Ui.Child(character, "Shadow"));
        return character;
    }

    /// <summary>
    /// Scene 5: the game, with its HUD, menus, cast and controller.
    /// </summary>
    public static void GameScene()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var hud = new GameObject("GameCanvas");
        GameSceneController scene = hud.AddComponent<GameSceneController>();
        scene.PauseMenu = Ui.Child(hud, "PauseMenu");
        scene.WinMenu = Ui.Child(hud, "WinMenu");
        Ui.Button(scene.WinMenu, "Next").onClick.AddListener(scene.NextLevel);
        Ui.Button(scene.WinMenu, "CloseWin").onClick.AddListener(scene.CloseWinMenu);
        scene.ContinueMenu = Ui.Child(hud, "ContinueMenu");
        ContinueUI continueUI = scene.ContinueMenu.AddComponent<ContinueUI>();
        continueUI.priceText = Ui.Text(scene.ContinueMenu, "Price");
        continueUI.continueButton = Ui.Button(scene.ContinueMenu, "Continue");
        continueUI.giveUpButton = Ui.Button(scene.ContinueMenu, "GiveUp");
        scene.LoseMenu = Ui.Child(hud, "LoseMenu");
        Ui.Button(scene.LoseMenu, "Retry").onClick.AddListener(scene.RestartGameUsingLife);
        scene.settingButton = SettingsButton(hud);
        Set(scene, "topPanel", Ui.Child(hud, "TopPanel").AddComponent<TweenMe>());
        Set(scene, "bottomPanel", Ui.Child(hud, "BottomPanel").AddComponent<TweenMe>());
        GameObject boosts = Ui.Child(hud, "Boosts");
        boosts.AddComponent<Image>();
        Set(scene, "boostCanvasGroup", boosts.AddComponent<CanvasGroup>());
        foreach (BoostType type in new[] { BoostType.Bomb, BoostType.Magic, BoostType.PeekUp, BoostType.Fireball, BoostType.Snake, BoostType.RowBomb })
        {
            BoostButton boost = Ui.Button(boosts, type.ToString()).gameObject.AddComponent<BoostButton>();
            boost.myBoost = type;
            boost.counterObj = Ui.Child(boost.gameObject, "Counter");
            boost.counterText = Ui.Text(boost.counterObj, "Count");
        }
        Set(scene, "boosterBar", Ui.Child(hud, "BoosterBar").AddComponent<GridLayoutGroup>());
        Set(scene, "hudCanvas", hud.AddComponent<Canvas>());
        Set(scene, "levelUpButton", LevelUp(hud).gameObject.AddComponent<Canvas>());
        Set(scene, "scoreObj", Ui.Child(hud, "Score"));
        Set(scene, "birdCountObj", Ui.Child(hud, "Birds"));
        Set(scene, "lanternImage", Ui.Child(hud, "Lantern").AddComponent<Image>());
        Set(scene, "lanternPFX", Ui.Child(hud, "LanternFx"));
        Ui.Button(hud, "Restart").gameObject.AddComponent<RestartLevelButton>();
        FbFriend friend = Ui.Button(hud, "FbFriend").gameObject.AddComponent<FbFriend>();
        friend.photo = Ui.Child(friend.gameObject, "Photo").AddComponent<Image>();
        friend.score = Ui.Text(friend.gameObject, "FriendScore");
        friend.myName = Ui.Text(friend.gameObject, "FriendName");
        friend.gameSceneController = scene;
        AppPromoAdButton promo = Ui.Button(hud, "CrossPromo").gameObject.AddComponent<AppPromoAdButton>();
        promo.gameName = Ui.Text(promo.gameObject, "GameName");
        scene.WinMenu.SetActive(false);
        scene.ContinueMenu.SetActive(false);
        scene.LoseMenu.SetActive(false);

        var level = new GameObject("Level");
        level.AddComponent<GameplayAnimReporter>();
        GameplayController gameplay = level.AddComponent<GameplayController>();
        gameplay.txtRemainingBubble = Ui.Child(hud, "Shots").AddComponent<Text>();
        gameplay.canon = Ui.Child(level, "Canon").AddComponent<GameplayController.Canon>();
        gameplay._shootArrow = Ui.Child(gameplay.canon.gameObject, "Arrow").AddComponent<ArrowController>();
        gameplay._loadedBubble = Ui.Child(gameplay.canon.gameObject, "LoadedBubble").AddComponent<GameplayController.LoadedBubble>();
        GameObject cast = Ui.Child(level, "Cast");
        LevelCharacterManager characters = cast.AddComponent<LevelCharacterManager>();
        foreach (CharacterTheme theme in new[] { CharacterTheme.PlrCharacter_1, CharacterTheme.PlrCharacter_4 })
        {
            Ui.Child(cast, theme.ToString()).AddComponent<CharacterItemSpawner>().me = theme;
        }
        Enemies(cast);
        BabyBird(cast, hud);
        BonusHud(hud, level);
        GameplayScoreBoard board = Ui.Child(hud, "ScoreBoard").AddComponent<GameplayScoreBoard>();
        board.controller = gameplay;
        board.scoreText = Ui.Text(board.gameObject, "ScoreText");
        board.fillStar = new Sprite { name = "FilledStar" };
        board.emptyStar = new Sprite { name = "EmptyStar" };
        board.progressBar = Ui.Bar(board.gameObject, "Progress");
        board.StarTargetFlags = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            board.StarTargetFlags[i] = Ui.Child(board.gameObject, "StarFlag" + i);
            board.StarTargetFlags[i].AddComponent<Image>();
            board.StarTargetFlags[i].AddComponent<Animation>();
        }
    }

    /// <summary>
    /// The level's background, walls and music, and the Level-Up button shown once half the shots
    /// are used.
    /// </summary>
    static LevelUpButton LevelUp(GameObject hud)
    {
        GameObject theme = Ui.Child(hud, "Theme");
        LevelThemeManager themes = theme.AddComponent<LevelThemeManager>();
        themes.topBgs = new[] { Ui.Child(theme, "TopBg0").AddComponent<SpriteRenderer>(), Ui.Child(theme, "TopBg1").AddComponent<SpriteRenderer>(), Ui.Child(theme, "TopBg2").AddComponent<SpriteRenderer>() };
        themes.walls = new[] { Ui.Child(theme, "WallLeft").AddComponent<SpriteRenderer>(), Ui.Child(theme, "WallRight").AddComponent<SpriteRenderer>() };

        GameObject root = Ui.Child(hud, "LevelUp");
        root.AddComponent<StudioAudioSource>();
        LevelUpBoostVisibility visibility = root.AddComponent<LevelUpBoostVisibility>();
        visibility.content = Ui.Child(root, "Content").AddComponent<TweenMe>();
        Button icon = Ui.Button(root, "LevelUpIcon");
        Set(visibility, "levelUpIconImage", icon.GetComponent<Image>());
        Set(visibility, "levelUpButtonBase", Ui.Child(root, "Base").AddComponent<Image>());
        Set(visibility, "matLocked", new Material());
        Set(visibility, "matUnlocked", new Material());
        Set(visibility, "levelupUnlocked", root.AddComponent<Animator>());
        Set(visibility, "particlesLevelup", Ui.Child(root, "Particles"));
        Set(visibility, "audioSource", root.GetComponent<StudioAudioSource>());
        return icon.gameObject.AddComponent<LevelUpButton>();
    }

    /// <summary>
    /// The enemy spawners of a dragon level with the path the attacking birds fly, and the
    /// "Enemies/..." prefabs they load.
    /// </summary>
    static void Enemies(GameObject cast)
    {
        foreach (EnemyTheme theme in new[] { EnemyTheme.Minion_First, EnemyTheme.Minion_Second, EnemyTheme.Minion_Third, EnemyTheme.MiniBoss, EnemyTheme.Boss, EnemyTheme.Boss_Witch_Second })
        {
            GameObject go = Ui.Child(cast, theme.ToString());
            DragonItemSpawner spawner = go.AddComponent<DragonItemSpawner>();
            spawner.me = theme;
            spawner.dragonPath = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                spawner.dragonPath[i] = Ui.Child(go, "Path" + i).transform;
                spawner.dragonPath[i].position = new Vector3(1f + i, 4f - i, 0f);
            }
            EnemyTheme me = theme;
            Engine.RegisterPrefab("Enemies/" + theme, () =>
            {
                var enemy = new GameObject(me.ToString());
                enemy.AddComponent<StudioAudioSource>();
                DragonItem item = enemy.AddComponent<DragonItem>();
                item.me = me;
                item.idleTimeScale = item.hitTimeScale = item.sadTimeScale = item.happyTimeScale = 1f;
                Set(item, "spineAnimation", Ui.Child(enemy, "Spine").AddComponent<Spine.Unity.SkeletonAnimation>());
                return enemy;
            });
        }
    }

    /// <summary>
    /// The rescued bird that the board releases: its faces, where it lands or flies off, its hit
    /// text and what it says.
    /// </summary>
    static void BabyBird(GameObject cast, GameObject hud)
    {
        foreach (RescueBirdTheme theme in Enum.GetValues(typeof(RescueBirdTheme)))
        {
            if (theme == RescueBirdTheme.None) continue;
            GameObject face = Ui.Child(cast, "Face" + theme);
            face.AddComponent<BabyBirdItem>().me = theme;
            face.AddComponent<Spine.Unity.SkeletonAnimation>();
        }
        GameObject bird = Ui.Child(cast, "BabyBird");
        bird.SetActive(false);
        BabyBirdController controller = bird.AddComponent<BabyBirdController>();
        controller.audioSource = bird.AddComponent<StudioAudioSource>();
        TweenPath(bird, 2);
        GameObject hit = Ui.Child(bird, "HitText");
        hit.AddComponent<TweenMeNonUI>();
        hit.SetActive(false);
        Set(controller, "hitText", hit);
        GameObject speech = Ui.Child(bird, "SpeechBubble");
        speech.SetActive(false);
        SpeechBubble bubble = speech.AddComponent<SpeechBubble>();
        Set(bubble, "tweenMe", speech.AddComponent<TweenMeNonUI>());
        Set(bubble, "emotesSprites", new[] { new Sprite { name = "Emote" } });
        Set(bubble, "emoteRenderer", Ui.Child(speech, "Emote").AddComponent<SpriteRenderer>());
        Set(controller, "speechBubblePrefab", bubble);
        Set(controller, "flyCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Set(controller, "walkArea", new Vector4(-2f, 2f, -4f, -3f));
        Set(controller, "walkAreaExtended", new Vector4(-2f, 2f, -4.5f, -3f));
        GameObject ground = Ui.Child(hud, "LandingArea");
        ground.transform.position = new Vector3(0f, -3.5f, 0f);
        controller.landingAreas = new[] { ground.AddComponent<Image>() };
        controller.flyAwayBirdScreenOutPoint = new[] { Ui.Child(cast, "ScreenOutLeft").transform, Ui.Child(cast, "ScreenOutRight").transform };
        controller.flyAwayBirdScreenOutPoint[0].position = new Vector3(-6f, 6f, 0f);
        controller.flyAwayBirdScreenOutPoint[1].position = new Vector3(6f, 6f, 0f);
        cast.GetComponent<LevelCharacterManager>().babyBirdPrefab = controller;
    }

    /// <summary>
    /// A path tween over the given number of legs, each with its share of the time and a linear
    /// curve.
    /// </summary>
    static _TweenPosition TweenPath(GameObject go, int legs)
    {
        _TweenPosition path = go.AddComponent<_TweenPosition>();
        var durations = new System.Collections.Generic.List<float>();
        var curves = typeof(_TweenPosition).GetField("tweenCurves", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        Array curveArray = Array.CreateInstance(curves.FieldType.GetElementType(), legs);
        for (int i = 0; i < legs; i++)
        {
            durations.Add(1f / legs);
            curveArray.SetValue(Activator.CreateInstance(curves.FieldType.GetElementType()), i);
        }
        Set(path, "durations", durations);
        curves.SetValue(path, curveArray);
        return path;
    }

    /// <summary>
    /// The panel of the studio's other game that the cross-promotion icon opens.
    /// </summary>
    static void CrossPromo(GameObject parent)
    {
        GameObject root = Ui.Child(parent, "CrossPromoUI");
        CrossPromoUI ui = root.AddComponent<CrossPromoUI>();
        ui.tweener = Ui.Child(root, "Plane").AddComponent<PlaneTweener>();
        ui.nameText = Ui.Text(ui.tweener.gameObject, "Name");
        ui.descriptionText = Ui.Text(ui.tweener.gameObject, "Description");
        Ui.Button(ui.tweener.gameObject, "Install").onClick.AddListener(ui.Install);
        Ui.Button(ui.tweener.gameObject, "ClosePromo").onClick.AddListener(ui.tweener.CloseDisable);
    }

    /// <summary>
    /// The bonus round's clock, its counters and the win text.
    /// </summary>
    static void BonusHud(GameObject hud, GameObject level)
    {
        GameObject root = Ui.Child(hud, "BonusHud");
        BonusSceneController bonus = root.AddComponent<BonusSceneController>();
        Set(bonus, "topPanel", Ui.Child(root, "BonusTopPanel").AddComponent<TweenMe>());
        Set(bonus, "levelCompleteMenu", Ui.Child(root, "BonusComplete"));
        Set(bonus, "timerBar", Ui.Bar(root, "TimerBar"));
        Set(bonus, "rewardPrefab", Engine.Prefab(() =>
        {
            var reward = new GameObject("BonusReward");
            Ui.Child(reward, "Particles");
            Ui.Child(reward, "Icon").AddComponent<Image>();
            reward.AddComponent<CanvasGroup>();
            reward.AddComponent<MoveMe>().travelTime = 1f;
            return reward;
        }));
        Set(bonus, "canvasUI", root.transform);
        Set(bonus, "selectBoostImg", Ui.Child(root, "SelectedBoost").AddComponent<Image>());
        foreach (string name in new[] { "coinObj", "boostObj", "timerObj" })
        {
            GameObject counter = Ui.Child(root, name);
            Ui.Child(counter, "Count").AddComponent<TMPro.TextMeshProUGUI>();
            typeof(BonusSceneController).GetField(name).SetValue(bonus, counter.AddComponent<TweenScale>());
        }
        BonusGameplayController gameplay = level.AddComponent<BonusGameplayController>();
        Set(gameplay, "bonusSceneController", bonus);
        GameObject effects = Ui.Child(hud, "TextEffects");
        TextEffects text = effects.AddComponent<TextEffects>();
        Set(text, "comboEffect", Ui.Child(effects, "Combo"));
        Set(text, "winEffect", Ui.Child(effects, "Win"));
        Set(gameplay, "textEffect", text);
        GameObject remain = Ui.Child(hud, "RemainingShots");
        remain.AddComponent<MeshRenderer>();
        Set(gameplay, "txtRemainObj", remain);
        Set(gameplay, "infiniteObj", Ui.Child(hud, "Infinite"));
    }

    /// <summary>
    /// Sets a field the scene gives a component in the editor.
    /// </summary>
    public static void Set(object component, string field, object value)
    {
        for (Type t = component.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (f != null)
            {
                f.SetValue(component, value);
                return;
            }
        }
        throw new ArgumentException(component.GetType().Name + " has no field " + field);
    }
}

/// <summary>
/// Builds the pieces of UI that the scenes and prefabs hold.
/// </summary>
public static class Ui
{
    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static StudioText Text(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Text>();
        return go.AddComponent<StudioText>();
    }

    public static ProgressBar_Controller Bar(GameObject parent, string name)
    {
        ProgressBar_Controller bar = Child(parent, name).AddComponent<ProgressBar_Controller>();
        bar.fill = bar.gameObject.AddComponent<Image>();
        return bar;
    }

    public static Button Button(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        Text(go, "Label");
        return button;
    }
}
