/*
 * Builds in code the object tree the game expects at launch, so its components run without a scene
 * file. Build resets the loop, the save and the statics, then fills two inactive roots. Prefabs
 * holds templates that never become active in the hierarchy. Scene holds the camera, ground,
 * managers, player and canvas. Fill supplies every empty public field of the game's components.
 * The per-manager methods set by hand the fields whose shape Fill cannot guess, naming them in its
 * skip list or setting them before Fill runs, since Fill leaves set fields alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using Spine.Unity;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// What the engine's scene would hold, made in code: the managers, the player, the canvas with its panels, buttons and
/// popups, and every prefab the code instantiates or spawns. Art is left blank.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Parent of every template made by Prefab. Because it is inactive, templates stay out of the
    /// live hierarchy even though each is active itself.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// Snapshot of every settable static field in the game's assembly, taken on the first Build and
    /// written back on each later one.
    /// </summary>
    static Dictionary<FieldInfo, object> statics;

    /// <summary>
    /// Starts the game as a new launch: a fresh frame loop and static state, the save read from the data folder.
    /// </summary>
    public static void Build()
    {
        // Loop, save and statics are reset before any object exists, so everything created below
        // starts from launch state.
        EngineLoop.Reset();
        PlayerPrefs.Reload();
        // On the first Build this only records the statics; on later builds it restores them.
        ResetStatics();

        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        prefabs = holder.transform;

        GameObject scene = new GameObject("Scene");
        // Kept inactive while built, then activated once at the end, after every manager and field
        // below it exists.
        scene.SetActive(false);
        Transform root = scene.transform;

        GameObject cameraObj = Obj("Main Camera", root);
        // Tagged so code that looks the camera or the ground up by tag finds these objects.
        cameraObj.tag = "MainCamera";
        Camera camera = cameraObj.AddComponent<Camera>();
        cameraObj.transform.localPosition = new Vector3(0f, 5f, -20f);
        GameObject ground = Obj("Ground", root);
        ground.tag = "Ground";
        ground.transform.localPosition = new Vector3(0f, -5f, 0f);
        // The box is 10 units tall and centred 5 below the ground's origin, so its top lies at y =
        // 0. Its million-unit width keeps it under the whole flight.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(1000000f, 10f);

        // Each manager gets its own object named after its type and is filled. Fill never creates
        // Camera fields, so CameraManager's camera is set by hand here.
        Manager<DataManager>(root);
        Manager<GameDataManager>(root);
        Manager<TimeManager>(root);
        Manager<AppEventManager>(root);
        Manager<FacebookManager>(root);
        Manager<GameServerLogManager>(root);
        Manager<LocalNotificationManager>(root);
        Manager<IAPManager>(root);
        Manager<AdManager>(root);
        Manager<SoundManager>(root);
        Manager<BgmManager>(root);
        Manager<CameraManager>(root).mainCamera = camera;
        Obj("Sky", root).AddComponent<Sky>().mainCamera = cameraObj.transform;
        // These managers need fields that Fill cannot guess, so each has its own builder.
        SpriteManagerIn(root);
        PoolIn(root);
        BackgroundManagerIn(root);
        GamePlayManagerIn(root);
        EffectManagerIn(root, cameraObj);
        UIManagerIn(root);

        scene.SetActive(true);
    }

    /// <summary>
    /// A new launch starts with the statics as the program first had them.
    /// </summary>
    static void ResetStatics()
    {
        // Open generic type definitions are left out, because their statics belong to each
        // constructed type. Constants and readonly fields are left out too, so only fields the
        // program can reassign are saved and restored.
        IEnumerable<FieldInfo> fields = typeof(GamePlayManager).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        // The first call only records the current values and changes nothing.
        if (statics == null)
        {
            statics = fields.ToDictionary(f => f, f => Copy(f.GetValue(null)));
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> pair in statics)
        {
            // Each restore writes a new copy, so changes made during one launch do not reach the
            // snapshot.
            pair.Key.SetValue(null, Copy(pair.Value));
        }
    }

    static object Copy(object value)
    {
        // Only arrays are copied, and only one level deep (Array.Clone). Any other value, lists
        // included, is stored and restored as the same reference.
        return value is Array ? ((Array)value).Clone() : value;
    }

    /// <summary>
    /// The child keeps local coordinates (worldPositionStays false) and can be created inactive. An
    /// active child under an inactive parent is still not active in the hierarchy.
    /// </summary>
    public static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Used for managers that Fill can equip on its own; the object is named after the type.
    /// </summary>
    static T Manager<T>(Transform root) where T : Component
    {
        T c = Obj(typeof(T).Name, root).AddComponent<T>();
        Fill(c);
        return c;
    }

    /// <summary>
    /// Requires Build to have set prefabs; every template lands under that inactive holder.
    /// </summary>
    static GameObject Prefab(string name)
    {
        return Obj(name, prefabs);
    }

    /// <summary>
    /// Gives a component's empty serialized fields what the scene gives them: an object, transform or component field gets
    /// a child named after the field (a prefab when the name says so), and empty arrays, lists and strings.
    /// </summary>
    public static void Fill(Component c, params string[] skip)
    {
        // Only public instance fields are examined, inherited ones included.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = f.GetValue(c);
            // A field is left as it is when it is declared outside the game's assembly, is named
            // in skip, or already holds a value. A destroyed Unity object compares equal to null,
            // so it counts as empty and is replaced.
            if (f.DeclaringType.Assembly != typeof(GamePlayManager).Assembly || skip.Contains(f.Name) || (value != null && !(value is UnityEngine.Object && (UnityEngine.Object)value == null)))
            {
                continue;
            }
            Type t = f.FieldType;
            if (t == typeof(string))
            {
                f.SetValue(c, string.Empty);
            }
            else if (t.IsArray)
            {
                // An empty array of the field's element type, so loops over it run zero times.
                f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                f.SetValue(c, Activator.CreateInstance(t));
            }
            else if (t == typeof(GameObject))
            {
                // A name containing "prefab" in any case, such as prefabCoinEff or
                // tailEffsPrefabs, gets a template under Prefabs; any other name gets an active
                // child of the component.
                f.SetValue(c, f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 ? Prefab(f.Name) : Obj(f.Name, c.transform));
            }
            else if (t == typeof(Transform))
            {
                f.SetValue(c, Obj(f.Name, c.transform).transform);
            }
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Camera) && !t.Name.EndsWith("Panel"))
            {
                Component child = Obj(f.Name, c.transform).AddComponent(t);
                f.SetValue(c, child);
                // Only the game's own components are filled in turn; library components such as
                // Text keep their defaults.
                if (t.Assembly == typeof(GamePlayManager).Assembly)
                {
                    Fill(child);
                }
            }
        }
    }

    static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        Fill(c);
        return c;
    }

    /// <summary>
    /// A button object named after what it runs: the component's name when the handler is OnClick, else Component.Handler.
    /// </summary>
    public static T Button<T>(Transform parent, string handler = "OnClick") where T : Component
    {
        // The object name comes from ButtonName, which is what tap matches, for example
        // StartButton or StartButton.OnClickBoosterAd.
        T c = Add<T>(Obj(ButtonName(typeof(T), handler), parent));
        Listen(c.gameObject, c, handler);
        return c;
    }

    /// <summary>
    /// A child button that runs a handler of the target (a popup's OnClickClose, a panel's OnClickProduct1, ...).
    /// </summary>
    public static Button Wire(Component target, string handler)
    {
        // The button is a child of the target, so it lies inside a popup when the target is one,
        // and tap accepts it while that popup is open.
        return Listen(Obj(ButtonName(target.GetType(), handler), target.transform), target, handler);
    }

    static string ButtonName(Type type, string handler)
    {
        // (StartButton, "OnClick") gives "StartButton"; (PopupReward, "OnClickGet") gives
        // "PopupReward.OnClickGet".
        return type.Name + (handler == "OnClick" ? "" : "." + handler);
    }

    static Button Listen(GameObject go, Component target, string handler)
    {
        Button button = go.AddComponent<Button>();
        // The handler is bound by name to that instance. CreateDelegate throws when the target has
        // no matching parameterless void method, so a misspelt handler fails while the scene is
        // built.
        button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, handler));
        return button;
    }

    static Sprite[] Sprites(string name, int count)
    {
        // Blank sprites named name0 up to name(count - 1): ("bird", 30) ends with bird29.
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    static void SpriteManagerIn(Transform root)
    {
        // Not filled; every field is set here. Indexed sets are sized alike: 30 birds, 30 bird
        // skeletons and 30 bird dead effects; 18 gum icons and 18 tail effects.
        SpriteManager sprites = Obj("SpriteManager", root).AddComponent<SpriteManager>();
        sprites.birdsSpr = Sprites("bird", 30);
        sprites.gumIconSpr = Sprites("gum", 18);
        sprites.ticketPackSpr = Sprites("ticketPack", 3);
        sprites.planetSpr = Sprites("planet", 3);
        sprites.cloudSpr = Sprites("cloud", 3);
        sprites.luckyBoxRewardSpr = Sprites("luckyBox", 4);
        sprites.birdSkeletonData = Enumerable.Range(0, 30).Select(i => new SkeletonDataAsset { name = "bird" + i }).ToArray();
        sprites.coinSpr = new Sprite { name = "coin" };
        sprites.ticketSpr = new Sprite { name = "ticket" };
        sprites.starSpr = new Sprite { name = "star" };
        sprites.boosterAreaOn = new Sprite { name = "boosterAreaOn" };
        sprites.BoostTextYellow = new Color(1f, 0.9f, 0.2f, 1f);
        sprites.boosterAdTextColor = new Color(1f, 0.4f, 0.7f, 1f);
    }

    static void PoolIn(Transform root)
    {
        GameObject pool = Obj("Game", root);
        pool.AddComponent<SpawnPool>().poolName = "Game";
    }

    static GameObject SpritePrefab(string name)
    {
        GameObject go = Prefab(name);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static void BackgroundManagerIn(Transform root)
    {
        BackgroundManager background = Obj("BackgroundManager", root).AddComponent<BackgroundManager>();
        background.mapPrefab = Prefab("Map");
        // The four depth fields are skipped, so Fill leaves them unset instead of giving them
        // empty children.
        Fill(background.mapPrefab.AddComponent<Map>(), "backGroundDepth1", "backGroundDepth2", "backGroundDepth3", "backGroundDepth4");
        background.backgroundDepth1CompatiblePrefab = SpritePrefab("BackgroundDepth1");
        background.backgroundDepth2CompatiblePrefab = SpritePrefab("BackgroundDepth2");
        background.backgroundDepth3CompatiblePrefab = SpritePrefab("BackgroundDepth3");
        background.backgroundDepth4CompatiblePrefab = SpritePrefab("BackgroundDepth4");
        background.backgroundCloudCompatiblePrefabs = SpritePrefab("Cloud");
        background.starPrefab = SpritePrefab("Star");

        GameObject bird = Prefab("Bird");
        Bird b = bird.AddComponent<Bird>();
        // col is set before Fill, which then keeps it and fills only the rest.
        b.col = bird.AddComponent<CircleCollider2D>();
        b.col.isTrigger = true;
        Fill(b);
        background.birdCompatiblePrefab = bird;
        // Filled last, so only the fields not set above get defaults.
        Fill(background);
    }

    static void GamePlayManagerIn(Transform root)
    {
        GamePlayManager play = Obj("GamePlayManager", root).AddComponent<GamePlayManager>();

        GameObject player = Obj("Player", root);
        // With the mouth at local (2, 2, 0), it sits at (0, 2, 0) relative to the scene root.
        player.transform.localPosition = new Vector3(-2f, 0f, 0f);
        play.skeletonAnimationPlayer = player.AddComponent<SkeletonAnimation>();
        play.mouthPos = Obj("MouthPos", player.transform).transform;
        play.mouthPos.localPosition = new Vector3(2f, 2f, 0f);
        play.auraObj = Obj("Aura", player.transform);

        GameObject gum = Prefab("BulletGum");
        gum.AddComponent<Rigidbody2D>();
        BulletGum bullet = gum.AddComponent<BulletGum>();
        bullet.circleCol = gum.AddComponent<CircleCollider2D>();
        bullet.gumRoofEffectRoot = Obj("GumRoofEffect", gum.transform).transform;
        bullet.skeletonAnimation = Obj("Skeleton", gum.transform).AddComponent<SkeletonAnimation>();
        // The booster and OMG effects start inactive.
        bullet.effBooster1 = Obj("EffBooster1", gum.transform, false);
        bullet.effBooster2 = Obj("EffBooster2", gum.transform, false);
        bullet.effBooster3 = Obj("EffBooster3", gum.transform, false);
        bullet.effGumOmg = Obj("EffGumOmg", gum.transform, false);
        // TailEff1 to TailEff18 sit at indices 0 to 17.
        bullet.tailEffsPrefabs = Enumerable.Range(1, 18).Select(i => Prefab("TailEff" + i)).ToArray();
        Fill(bullet, "tailEff");
        play.prefabBulletGum = gum;

        GameObject flag = SpritePrefab("Flag");
        Flag f = Add<Flag>(flag);
        f.distanceText = Obj("DistanceText", flag.transform).AddComponent<TextMesh>();
        Obj("SortingGroup", flag.transform).AddComponent<SortingGroup>();
        play.flagPrefab = flag;
        play.crownPrefab = SpritePrefab("Crown");
        // The skipped fields stay null instead of getting fixed children.
        Fill(play, "bulletGum", "crown", "flagHigh", "flagCur");
    }

    static T Effect<T>(string name) where T : Component
    {
        GameObject go = Prefab(name);
        go.AddComponent<SpriteRenderer>();
        return Add<T>(go);
    }

    static void EffectManagerIn(Transform root, GameObject camera)
    {
        EffectManager effects = Obj("EffectManager", root).AddComponent<EffectManager>();
        effects.camera = camera;
        effects.uiCamera = Obj("UICamera", root);
        // Starts inactive; Show reports "purchase blocker" only while it is active.
        effects.purchaseBloker = Obj("PurchaseBlocker", root, false);
        GameObject destroy = Prefab("DestroyEffect");
        destroy.AddComponent<SkeletonAnimation>();
        Obj("CameraDestPos", destroy.transform);
        effects.prefabDestroyEffect = destroy;
        // BirdDeadEffect1 to BirdDeadEffect30 land at indices 0 to 29, matching the 30 bird
        // sprites.
        effects.prefabBirdDeadEffect = Enumerable.Range(1, 30).Select(i => SpritePrefab("BirdDeadEffect" + i)).ToArray();
        effects.prefabDetachBonusGoldEff = Effect<DetachBonusGoldEff>("DetachBonusGoldEff").gameObject;
        effects.prefabOopsEff = Effect<WtfEff>("OopsEff").gameObject;
        effects.prefabWtfEff = Effect<WtfEff>("WtfEff").gameObject;
        effects.prefabCoinEff = Effect<CoinEff>("CoinEff").gameObject;
        effects.prefabBloodEff = Effect<BloodEff>("BloodEff").gameObject;
        effects.prefabInCoinEff = Effect<InCoinEff>("InCoinEff").gameObject;
        effects.prefabInBubbleEff = Effect<InBubbleEff>("InBubbleEff").gameObject;
        effects.prefabCoinUseEff = Effect<CoinUseEff>("CoinUseEff").gameObject;
        // The ticket effect uses the same CoinUseEff component as the coin effect.
        effects.prefabTicketUseEff = Effect<CoinUseEff>("TicketUseEff").gameObject;
        Fill(effects, "destroyEffect", "jackPotCoinEff", "omgCameraEff");
    }

    static void UIManagerIn(Transform root)
    {
        GameObject canvas = Obj("Canvas", root);
        canvas.AddComponent<RectTransform>();
        UIManager ui = canvas.AddComponent<UIManager>();
        // Each panel field is set by its name through reflection to an active child of the canvas
        // with that name; Show lists the panels by the same field names.
        foreach (string panel in new[] { "lobbyLeftPanel", "lobbyRightPanel", "lobbyCenterPanel", "gameRightPanel", "gameCenterPanel", "gameUpCenterPanel", "ingameRightPanel", "resultTextPanel", "resultCenterPanel" })
        {
            typeof(UIManager).GetField(panel).SetValue(ui, Obj(panel, canvas.transform));
        }

        // lobby
        Transform center = ui.lobbyCenterPanel.transform, left = ui.lobbyLeftPanel.transform, right = ui.lobbyRightPanel.transform;
        Button<StartButton>(center);
        // A second StartButton, named StartButton.OnClickBoosterAd, which also carries
        // BoosterAdRewardButton.
        Add<BoosterAdRewardButton>(Button<StartButton>(center, "OnClickBoosterAd").gameObject);
        Button<SettingButton>(left);
        Button<RankingButton>(left);
        Button<InfoButton>(left);
        Button<LobbyIconCrossPromotion>(left, "OnPressButtonCrossPromotion");
        Button<MoneyCheatButton>(left);
        Button<DeleteCheatButton>(left);
        Button<AimingCheatButton>(left);
        Add<DebugAimingModeText>(Obj("DebugAimingModeText", left)).gameObject.AddComponent<Text>();
        Button<CheatButton>(left, "OnClickCheat1");
        Button<CheatButton>(left, "OnClickCheat2");
        Button<CheatButton>(left, "OnClickCheat3");
        GumButton gumButton = Button<GumButton>(right);
        ui.gumShopIconImage = Obj("GumShopIcon", gumButton.transform).AddComponent<Image>();
        ui.refreshNewGumIcon = Add<IconNew>(Obj("IconNew", gumButton.transform));
        Button<ShopButton>(right);
        Button<TicketMachineButton>(right);
        Button<LuckyBoxButton>(right);

        // upgrades, shown beside the lobby
        string[] names = { "ScaleButton", "PowerButton", "CoinBonusButton" };
        Type[] types = { typeof(ScaleButton), typeof(PowerButton), typeof(CoinBonusButton) };
        ui.upgradeButtonOn = new GameObject[3];
        ui.upgradeButtonOff = new GameObject[3];
        ui.upgradeCoinSetOn = new GameObject[3];
        ui.upgradeCoinSetOff = new GameObject[3];
        ui.upgradeAdSetOn = new GameObject[3];
        ui.upgradeAdSetOff = new GameObject[3];
        ui.levelTexts = new Text[3];
        ui.priceTexts = new Text[3];
        ui.levelOffTexts = new Text[3];
        ui.priceOffTexts = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // Button<T> is generic, so it is called through reflection with each upgrade type.
            // Index i means the same upgrade (Scale, Power, CoinBonus) in all ten arrays.
            Component upgrade = (Component)typeof(Scene).GetMethod("Button").MakeGenericMethod(types[i]).Invoke(null, new object[] { ui.gameRightPanel.transform, "OnClick" });
            // On and off states are sibling children of the upgrade button, for example
            // ScaleButtonOn and ScaleButtonOff.
            Transform on = (ui.upgradeButtonOn[i] = Obj(names[i] + "On", upgrade.transform)).transform;
            Transform off = (ui.upgradeButtonOff[i] = Obj(names[i] + "Off", upgrade.transform)).transform;
            ui.levelTexts[i] = Obj(names[i] + "Level", on).AddComponent<Text>();
            ui.upgradeCoinSetOn[i] = Obj(names[i] + "CoinSet", on);
            ui.priceTexts[i] = Obj(names[i] + "Price", ui.upgradeCoinSetOn[i].transform).AddComponent<Text>();
            ui.upgradeAdSetOn[i] = Obj(names[i] + "AdSet", on);
            Obj("AdsIcon", ui.upgradeAdSetOn[i].transform).AddComponent<Image>().gameObject.AddComponent<AdsIcon>();
            Obj("TicketIcon", ui.upgradeAdSetOn[i].transform).AddComponent<Image>().gameObject.AddComponent<TicketIcon>();
            ui.levelOffTexts[i] = Obj(names[i] + "LevelOff", off).AddComponent<Text>();
            ui.upgradeCoinSetOff[i] = Obj(names[i] + "CoinSetOff", off);
            ui.priceOffTexts[i] = Obj(names[i] + "PriceOff", ui.upgradeCoinSetOff[i].transform).AddComponent<Text>();
            ui.upgradeAdSetOff[i] = Obj(names[i] + "AdSetOff", off);
        }

        // the round
        Transform game = ui.ingameRightPanel.transform;
        ui.emergencyEjectionButton = Button<EmergencyEjectionButton>(game);
        Obj("AdsIconWithLowBattery", ui.emergencyEjectionButton.transform).AddComponent<Image>().gameObject.AddComponent<AdsIconWithLowBattery>();
        Obj("TicketIconWithLowBattery", ui.emergencyEjectionButton.transform).AddComponent<Image>().gameObject.AddComponent<TicketIconWithLowBattery>();
        ui.ejectionBatteryObjs = Enumerable.Range(1, 3).Select(i => Obj("Battery" + i, game)).ToArray();
        ui.buttonBoosterOff = Obj("BoosterOff", game);
        ui.buttonBoosterStep1 = Obj("BoosterStep1", game);
        Button<BoostButton>(ui.buttonBoosterStep1.transform);
        ui.buttonBoosterStep3 = Obj("BoosterStep3", game);
        Button<BoostButton>(ui.buttonBoosterStep3.transform);
        ui.tutorialBoost = Obj("TutorialBoost", canvas.transform, false);
        Button<BoostButton>(ui.tutorialBoost.transform);
        ui.aimingBoard = Obj("AimingBoard", ui.gameCenterPanel.transform);
        ui.aimingArrowRoot = Obj("AimingArrowRoot", ui.aimingBoard.transform).transform;
        GameObject arrow = Obj("AimingArrow", ui.aimingArrowRoot);
        arrow.AddComponent<Image>();
        arrow.AddComponent<Outline>();
        arrow.AddComponent<Shadow>();
        ui.aimingArrow = arrow.transform;
        ui.uiBoosterGageObj = Obj("BoosterGage", ui.gameUpCenterPanel.transform);
        // For each step, the field with the Obj suffix gets the object and the plain field gets
        // its Text; both are found by name.
        foreach (string text in new[] { "textBoosterStep1", "textBoosterStep2", "textBoosterStep3" })
        {
            GameObject go = Obj(text, ui.uiBoosterGageObj.transform);
            go.AddComponent<Animator>();
            typeof(UIManager).GetField(text + "Obj").SetValue(ui, go);
            typeof(UIManager).GetField(text).SetValue(ui, go.AddComponent<Text>());
        }
        ui.uiBoosterGageProgressBar = Obj("BoosterGageBar", ui.uiBoosterGageObj.transform).AddComponent<Image>();
        // The booster image sits on the step 1 object itself.
        ui.buttonBoosterImage = ui.buttonBoosterStep1.AddComponent<Image>();
        ui.textButtonBooster = Obj("BoosterText", ui.buttonBoosterStep1.transform).AddComponent<Text>();
        Add<DebugVeloText>(Obj("DebugVeloText", ui.gameUpCenterPanel.transform)).gameObject.AddComponent<Text>();
        Add<DebugBirdCountText>(Obj("DebugBirdCountText", ui.gameUpCenterPanel.transform)).gameObject.AddComponent<Text>();
        ui.tutorialPanel = Obj("tutorialPanel", canvas.transform);
        Obj("EarnedCoinImage", ui.resultTextPanel.transform).AddComponent<Image>().gameObject.AddComponent<EarnedCoinImage>();
        ui.birdResultRoot = Obj("BirdResultRoot", ui.resultCenterPanel.transform).transform;
        ui.birdNotice = Obj("birdNotice", ui.resultCenterPanel.transform);
        ui.birdNoticeIconRoot = Obj("BirdNoticeIconRoot", ui.birdNotice.transform).transform;
        ui.birdResultPrefab = Add<BirdResult>(Prefab("BirdResult")).gameObject;
        ui.birdNoticePrefab = Add<NoticeIcon>(Prefab("BirdNotice")).gameObject;
        // One count for each entry of checkBirdNoticed.
        ui.catchedBirdCounts = new int[GameDataManager.checkBirdNoticed.Length];

        // panels over the lobby
        ui.gumPanel = Obj("gumPanel", canvas.transform);
        GumPanel gum = Add<GumPanel>(ui.gumPanel);
        // gumItemPrefab is a template made by the GumPanel Fill above, since its name contains
        // prefab. Filling GumItem creates priceText and coinSet as siblings, so the next lines
        // move each text under its set.
        GumItem gumItem = Add<GumItem>(gum.gumItemPrefab);
        gumItem.priceText.transform.SetParent(gumItem.coinSet.transform, false);
        gumItem.adCountText.transform.SetParent(gumItem.adSet.transform, false);
        Wire(gumItem, "OnClick");
        ui.gumBackButton = Button<GumPanelBackButton>(canvas.transform).gameObject;

        ui.shopPanel = Obj("shopPanel", canvas.transform);
        // Not filled; only the price texts are set, each on its product button,
        // ShopPanel.OnClickProduct1 to ShopPanel.OnClickProduct4.
        ShopPanel shop = ui.shopPanel.AddComponent<ShopPanel>();
        shop.priceText = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            shop.priceText[i] = Wire(shop, "OnClickProduct" + (i + 1)).gameObject.AddComponent<Text>();
        }
        ui.shopBackButton = Button<ShopPanelBackButton>(canvas.transform).gameObject;

        ui.settingPanel = Obj("settingPanel", canvas.transform);
        SettingPanel setting = ui.settingPanel.AddComponent<SettingPanel>();
        setting.soundToggleOn = Toggle<SoundToggleOn>(ui.settingPanel.transform);
        setting.soundToggleOff = Toggle<SoundToggleOff>(ui.settingPanel.transform);
        // Both sound toggles share one ToggleGroup on the settings panel.
        setting.soundToggleOn.GetComponent<Toggle>().group = setting.soundToggleOff.GetComponent<Toggle>().group = ui.settingPanel.AddComponent<ToggleGroup>();
        Button<SettingCreditButton>(ui.settingPanel.transform);
        Button<SettingExitButton>(ui.settingPanel.transform);
        Button<SettingRatingButton>(ui.settingPanel.transform);
        ui.settingBackButton = Button<SettingBackButton>(canvas.transform).gameObject;

        // Unlike the gum, shop and settings panels, this one starts inactive.
        ui.ticketMachinePanel = Obj("ticketMachinePanel", canvas.transform, false);
        TicketMachinePanel machine = ui.ticketMachinePanel.AddComponent<TicketMachinePanel>();
        machine.ticketResultSlots = Enumerable.Range(1, 3).Select(i => Add<TicketSlot>(Obj("TicketSlot" + i, machine.transform))).ToArray();
        machine.spinButton = Button<TicketMachineSpinButton>(machine.transform);
        machine.spinButton.ticketMachinePanel = machine;
        machine.ticketSaleButton = Button<TicketSaleButton>(machine.transform).GetComponent<Button>();
        Obj("TicketSaleLabel", machine.ticketSaleButton.transform).AddComponent<Text>().gameObject.AddComponent<LocalizedText>().localizedText = "TICKET_PACK_TITLE_1";
        Fill(machine);
        // ticketAnimator only exists after the Fill above, so the hook must come after it.
        machine.ticketAnimator.SetTriggerEvent("Get", 0.3f, machine.IncreaseGetTicket);
        ui.ticketMachineBackButton = Button<TicketMachinePanelBackButton>(canvas.transform).gameObject;

        ui.gumCoinUI = Obj("gumCoinUI", canvas.transform);
        ui.gumTicketUI = Obj("gumTicketUI", canvas.transform);
        ui.countDownBoard = Obj("countDownBoard", canvas.transform);
        ui.popupRoot = Obj("PopupRoot", canvas.transform).transform;
        ui.lowLayerPopupRoot = Obj("LowLayerPopupRoot", canvas.transform).transform;
        // Both popup backgrounds start inactive under their own roots.
        ui.popupBackground = Obj("PopupBackground", ui.popupRoot, false);
        ui.lowLayerPopupBackground = Obj("LowLayerPopupBackground", ui.lowLayerPopupRoot, false);
        ui.popupPrefabs = Popups();

        // currentPopup stays null, which Tap and Show read as no popup open.
        Fill(ui, "currentPopup", "popups");
    }

    static T Toggle<T>(Transform parent) where T : Component
    {
        // The object has a Toggle but no Button, so tap flips the Toggle; it is named after T.
        GameObject go = Obj(typeof(T).Name, parent);
        go.AddComponent<Toggle>();
        return go.AddComponent<T>();
    }

    static T Popup<T>(string name, params string[] handlers) where T : Popup
    {
        GameObject go = Prefab(name);
        // The template is inactive itself as well as under Prefabs. Every popup gets an
        // OnClickClose button after its own handlers.
        go.SetActive(false);
        T popup = Add<T>(go);
        foreach (string handler in handlers.Concat(new[] { "OnClickClose" }))
        {
            Wire(popup, handler);
        }
        return popup;
    }

    /// <summary>
    /// The popup prefabs in PopupType order, saved inactive: UIManager turns each on when it is asked for.
    /// </summary>
    static GameObject[] Popups()
    {
        PopupAdPassTicket adPass = Popup<PopupAdPassTicket>("PopupAdPassTicket", "OnClick");
        PopupReward reward = Popup<PopupReward>("PopupReward", "OnClickGet", "OnClickAd");
        PopupRating rating = Popup<PopupRating>("PopupRating", "OnClickRating");
        Popup info = Popup<Popup>("PopupInfo");
        PopupGameReward gameReward = Popup<PopupGameReward>("PopupGameReward", "OnClickGet", "OnClickAd");
        // The ad button is found by the name ButtonName gave it.
        Add<AdRewardButton>(gameReward.transform.Find("PopupGameReward.OnClickAd").gameObject);
        PopupLuckyBox luckyBox = Popup<PopupLuckyBox>("PopupLuckyBox");
        // GetButton, created by Fill, is renamed and wired like the other popup buttons, so tap
        // reaches it as PopupLuckyBox.OnClickGet.
        luckyBox.GetButton.name = "PopupLuckyBox.OnClickGet";
        luckyBox.GetButton.onClick.AddListener(luckyBox.OnClickGet);
        PopupLuckyBoxReward luckyBoxReward = Popup<PopupLuckyBoxReward>("PopupLuckyBoxReward", "OnClickGet", "OnClickAd");
        Popup credit = Popup<Popup>("PopupCredit");
        Popup cross = Popup<Popup>("PopupCrossPromotion");
        Add<CrossPromotionImage>(Obj("CrossPromotionImage", cross.transform));
        Button<CrossPromotionButton>(cross.transform);
        PopupGdpr gdpr = Popup<PopupGdpr>("PopupGdpr", "OnClickLink");
        PopupTicketMachineResult machineResult = Popup<PopupTicketMachineResult>("PopupTicketMachineResult", "OnClick");
        // Plain Popup components serve the popups that only close: info, credit and cross
        // promotion.
        return new Component[] { adPass, reward, rating, info, gameReward, luckyBox, luckyBoxReward, credit, cross, gdpr, machineResult }
            .Select(c => c.gameObject).ToArray();
    }
}
