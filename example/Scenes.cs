// The host's scenes: what the Unity project's scene and prefab files would hold, built in code with no
// art (placeholders are empty objects). Scene 0 is the menu, scene 1 the game.
using System;
using System.Linq;
using BelviLin.FirstPersonController;
using Ricimi;
using Roots.EvilRoot;
using Roots.Inventory;
using Roots.Player;
using SoundPlayer;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene builders are handed to Host as callbacks, while the prefabs and mixer they share are made
/// once per Register and kept in the static fields below.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One particle prefab fills every particle slot: root spawn, stomp, defeat, pulled and package
    /// destruction.
    /// </summary>
    private static GameObject _particles;
    /// <summary>
    /// Thrown by the courier's YeetBoiManager, and built in Register before the game scene needs
    /// it.
    /// </summary>
    private static GameObject _package;
    private static AudioMixer _mixer;

    // A fresh player with the game's prefabs served and both scenes in the build list.
    public static void Register()
    {
        // Reset runs before anything is made, so every object and registration below belongs to
        // the fresh player.
        Host.Reset();
        _mixer = new AudioMixer { name = "MainMixer" };
        _particles = Host.Prefab("Particles");
        _particles.AddComponent<ParticleSystem>();
        _package = BuildPackage();
        // The two roots are served by name through Host's resources rather than placed in a scene.
        Host.AddResource("GoodRoot", BuildGoodRoot());
        Host.AddResource("EvilRoot", BuildEvilRoot());
        // Scenes are numbered in the order they are added, which gives Menu index 0, the one
        // Program loads first, and Game index 1.
        Host.AddScene("Menu", BuildMenu);
        Host.AddScene("Game", BuildGame);
    }

    #region Helpers

    private static GameObject Make(string name, Transform parent, params Type[] types)
    {
        // A RectTransform has to be given to the constructor because it replaces the plain
        // Transform. Every other type is added after parenting, so those components attach to an
        // object already in its place, and SetParent with false keeps the local values as they
        // were.
        var go = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray());
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in types.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
        return go;
    }

    private static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] types)
    {
        // The position is set after all components are added. It is local to the parent, or a
        // world position when parent is null.
        GameObject go = Make(name, parent, types);
        go.transform.localPosition = localPosition;
        return go;
    }

    // Sets serialized fields by name, value after name.
    private static T Set<T>(T target, params object[] fieldsAndValues) where T : UnityEngine.Object
    {
        for (int i = 0; i < fieldsAndValues.Length; i += 2) Host.Set(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
        return target;
    }

    private static TextMeshProUGUI Text(Transform parent, string name, string text = "")
    {
        var t = Make(name, parent, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    private static Button Button(Transform parent, string name, UnityAction onClick)
    {
        var b = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        // Center and size are local: a center of (0, 1, 0) with height 2 makes a box from the
        // object's pivot up to 2 above it.
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    private static EntitySoundPlayer Sounds(Transform parent, string library)
    {
        // Each sound player sits on its own child named after its library, e.g. "Root" gives
        // RootSounds, and only its library field is set.
        EntitySoundPlayer player = Make(library + "Sounds", parent, typeof(EntitySoundPlayer)).GetComponent<EntitySoundPlayer>();
        return Set(player, "soundLibraryToLoad", library);
    }

    /// <summary>
    /// Loaded on each use from the resource named inventory, so the root spots and the weapons
    /// holder both get whatever Resources returns for that name.
    /// </summary>
    private static InventorySO Inventory => Resources.Load<InventorySO>("inventory");

    #endregion

    #region Prefabs

    private static GameObject BuildGoodRoot()
    {
        GameObject root = Host.Prefab("GoodRoot");
        Box(root, new Vector3(0, 1, 0), new Vector3(0.6f, 2, 0.6f)).enabled = false;
        Set(root.AddComponent<Root>(), "soundPlayer", Sounds(root.transform, "Root"));
        return root;
    }

    private static GameObject BuildEvilRoot()
    {
        GameObject root = Host.Prefab("EvilRoot");
        // The evil root's box is a trigger, 0.8 wide and 2 tall, from its pivot up.
        Box(root, new Vector3(0, 1, 0), new Vector3(0.8f, 2, 0.8f), true);
        // The root's UI sits 2.5 above the pivot, just over the 2-high box.
        GameObject ui = Make("EvilRootUI", root.transform, new Vector3(0, 2.5f, 0), typeof(RectTransform), typeof(Canvas), typeof(EvilRootUiManager));
        GameObject timer = Make("Timer", ui.transform, typeof(RectTransform));
        GameObject health = Make("Health", ui.transform, typeof(RectTransform));
        Set(ui.GetComponent<EvilRootUiManager>(), "timerElement", timer, "healthElement", health,
            "timerLabel", Text(timer.transform, "TimerLabel"),
            "healthbar", Make("Healthbar", health.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>());
        // All three particle slots take the shared prefab, and the UI manager is the one on the
        // child built just above.
        Set(root.AddComponent<EvilRootController>(), "growingTimer", 3f, "health", 4, "minDistance", 0.5f,
            "uiManager", ui.GetComponent<EvilRootUiManager>(), "soundPlayer", Sounds(root.transform, "EvilRoot"),
            "spawnParticle", _particles, "stompParticle", _particles, "defeatParticle", _particles,
            "timeoutAfterSpawn", 500, "movementSpeed", 2f);
        return root;
    }

    private static GameObject BuildPackage()
    {
        GameObject package = Host.Prefab("Package");
        // A 0.4 cube collider is centred on the pivot and paired with a body of mass 20, so
        // physics moves the package once it is thrown.
        Box(package, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f));
        package.AddComponent<Rigidbody>().mass = 20;
        Sounds(package.transform, "Package");
        Set(package.AddComponent<ThrowablePackage>(), "destroyParticle", _particles);
        return package;
    }

    private static GameObject BuildAlert(string name)
    {
        // Alert and Message prefabs are built the same way: an AlertBox plus a text child named
        // after the prefab, such as AlertText.
        GameObject alert = Host.Prefab(name);
        alert.AddComponent<AlertBox>();
        Text(alert.transform, name + "Text");
        return alert;
    }

    #endregion

    #region Menu

    private static void BuildMenu()
    {
        new GameObject("SettingsManager", typeof(SettingsManager));
        Transform canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas), typeof(MenuManager)).transform;
        var menu = canvas.GetComponent<MenuManager>();
        Text(canvas, "Title", "Roots");
        var volume = Make("Volume", canvas, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // The mixer's Master, in decibels.
        volume.minValue = -80;
        volume.maxValue = 0;
        // Moving the slider calls ChangeAudioVolume with the new value, in the same -80 to 0
        // range.
        volume.onValueChanged.AddListener(menu.ChangeAudioVolume);
        // The quality buttons pass levels 0, 1 and 2, and each button object is also stored on the
        // menu.
        Set(menu, "mixer", _mixer, "volumeSlider", volume,
            "qualityLowBtn", Button(canvas, "Low", () => menu.SwitchQuality(0)),
            "qualityMediumBtn", Button(canvas, "Medium", () => menu.SwitchQuality(1)),
            "qualityHighBtn", Button(canvas, "High", () => menu.SwitchQuality(2)));
        // Play and Quit are wired only as listeners, and the menu keeps no reference to them.
        Button(canvas, "Play", menu.Play);
        Button(canvas, "Quit", menu.Quit);
    }

    #endregion

    #region Game

    private static void BuildGame()
    {
        // The floor's box is centred half a unit down, so its 60 by 60 top lies at y = 0, level
        // with the root spots and the trash.
        var floor = new GameObject("Floor") { tag = "Footsteps/Grass" };
        Box(floor, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));

        Make("GlobalSoundPlayer", null, typeof(GlobalSoundPlayer));

        // The boss waits under the floor until the 15th defeat raises it.
        GameObject rig = Make("BossRig", null, new Vector3(0, 0, 15));
        GameObject sphere = Make("BossSphere", rig.transform, new Vector3(0, 0.5f, 0));
        // The rig is at z 15 and the boss 6 below it, so its 4-high box spans world y -6 to -2,
        // entirely under the floor's top.
        GameObject boss = Make("Boss", rig.transform, new Vector3(0, -6, 0), typeof(LineRenderer));
        Box(boss, new Vector3(0, 2, 0), new Vector3(3, 4, 3));
        EntitySoundPlayer bossSounds = Sounds(boss.transform, "Boss");
        GameObject detector = Make("StompDetector", rig.transform, typeof(StompDetector));
        // The stomp detector is a trigger 10 wide and 2 tall on the rig, covering x -5 to 5 and z
        // 10 to 20 from the floor up.
        Box(detector, new Vector3(0, 1, 0), new Vector3(10, 2, 10), true);
        GameObject laser = Make("LaserHit", rig.transform, typeof(BossLaserCollider));
        Box(laser, Vector3.zero, Vector3.one, true);
        // All five boss components share the one sound player made on the boss.
        Set(boss.AddComponent<ChargeAction>(), "soundPlayer", bossSounds, "targetIntensity", 10f,
            "chargingLight", Make("ChargeLight", boss.transform, new Vector3(0, 3, 0), typeof(Light)).GetComponent<Light>());
        Set(boss.AddComponent<LaserEyeAction>(), "soundPlayer", bossSounds, "laserHitCollider", laser.transform,
            "laserSpawnPoint", Make("LaserEye", boss.transform, new Vector3(0, 3, -1.5f)).transform);
        Set(boss.AddComponent<RestAction>(), "soundPlayer", bossSounds);
        Set(boss.AddComponent<StompAction>(), "soundPlayer", bossSounds, "stompDetector", detector.GetComponent<StompDetector>(), "boss", boss.transform,
            "stompParticles", Make("StompParticles", rig.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        // BossRoot starts disabled and is handed to GameManager as bossScript below; nothing in
        // this builder enables it.
        BossRoot bossRoot = Set(boss.AddComponent<BossRoot>(), "soundPlayer", bossSounds, "stompDetector", detector.GetComponent<StompDetector>());
        bossRoot.enabled = false;

        GameManager game = Make("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        game.bossSphere = sphere;
        game.boss = boss;
        game.bossScript = bossRoot;
        // These GameManager fields are assigned directly rather than through Set, since they are
        // accessible from here.
        game.maxEvilRootCount = 3;

        // One canvas holds the player's health UI, the HUD and the shop, built in that order.
        Transform canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
        BuildPlayer(canvas);
        BuildHud(canvas, game);
        GameObject shop = BuildShop(canvas);

        // i runs from -1 to 1, giving RootSpot1 at x -4, RootSpot2 at x 0 and RootSpot3 at x 4,
        // all at z 3. Each has prespawnRoot set and shares the one inventory.
        for (int i = -1; i <= 1; i++)
        {
            GameObject spot = Make("RootSpot" + (i + 2), null, new Vector3(4 * i, 0, 3));
            Set(spot.AddComponent<RootSpot>(), "prespawnRoot", true, "pulledParticles", _particles,
                "spawnPoint", Make("SpawnPoint", spot.transform).transform, "inventory", Inventory);
        }

        // The shop computer stands at z -3, behind the player's start at the origin, and its
        // shopUI is the hidden Shop panel from BuildShop.
        GameObject computer = Make("ShopComputer", null, new Vector3(0, 0, -3));
        Box(computer, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        Set(computer.AddComponent<ShopComputer>(), "shopUI", shop);

        // The courier flies along z from behind the player to the drop point and back.
        GameObject courier = Make("Courier", null, typeof(YeetHLManager));
        // The helicopter starts at (3, 5, -20) and the drop point is at (3, 5, 6). Both are under
        // Courier at the origin, so their local and world positions agree.
        GameObject heli = Make("Helicopter", courier.transform, new Vector3(3, 5, -20));
        GameObject yeeter = Make("Yeeter", heli.transform, typeof(YeetBoiManager));
        // The yeeter throws the shared package prefab to the left with force 10.
        Set(yeeter.GetComponent<YeetBoiManager>(), "yeetDirection", YeetDirection.Left, "yeetPackage", _package, "yeetForce", 10f);
        Set(heli.AddComponent<YeetHL>(), "deliveryTransform", Make("DropPoint", courier.transform, new Vector3(3, 5, 6)).transform,
            "yeetManager", yeeter.GetComponent<YeetBoiManager>(), "soundPlayer", Sounds(heli.transform, "Courier"));
        var trash = new GameObject("Trash") { tag = "Trash" };
        // Trash is placed by world position, 3 left of and 6 ahead of the origin, with a 1-unit
        // box resting on the floor.
        trash.transform.position = new Vector3(-3, 0, 6);
        Box(trash, new Vector3(0, 0.5f, 0), Vector3.one);
    }

    private static void BuildPlayer(Transform canvas)
    {
        // The player's pivot is 1 above the floor, and the camera adds 0.6, putting the eye at y
        // 1.6.
        GameObject player = Make("Player", null, new Vector3(0, 1, 0), typeof(CharacterController), typeof(AudioSource), typeof(EntitySoundPlayer));
        player.tag = "Player";
        player.GetComponent<AudioSource>().clip = new AudioClip { name = "PlayerDmg" };
        Set(player.GetComponent<EntitySoundPlayer>(), "soundLibraryToLoad", "Player");
        Transform camera = Make("Camera", player.transform, new Vector3(0, 0.6f, 0), typeof(Camera)).transform;
        // The interaction ray point is the viewport centre (0.5, 0.5). GetMask returns an int,
        // which is cast back to LayerMask for the field. The LayerMask in Core.cs gives the first
        // custom name asked for layer 8, so if Interactable comes first the mask is 256.
        Set(player.AddComponent<FirstPersonController>(), "interactionRayPoint", new Vector3(0.5f, 0.5f, 0), "interactionDistance", 3f,
            "interactionLayer", (LayerMask)LayerMask.GetMask("Interactable"));

        var gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.green, 1) } };
        // The states run from Dead to Healthy in list order, each with a sprite named after it.
        // The gradient goes from red at 0 to green at 1.
        var states = new[] { "Dead", "Hurt", "Bruised", "Healthy" }
            .Select(n => new PlayerHealthState { name = n, sprite = new Sprite { name = n } }).ToList();
        GameObject indicator = Make("DamageIndicator", canvas, typeof(RectTransform), typeof(Image));
        indicator.SetActive(false);
        Set(player.AddComponent<PlayerHealthManager>(), "colorFade", gradient, "playerStates", states,
            "healthStateVisualization", Make("HealthIcon", canvas, typeof(RectTransform), typeof(Image)).GetComponent<Image>(),
            "healthStateText", Text(canvas, "HealthText"), "damageIndicator", (RectTransform)indicator.transform);

        GameObject holder = Make("WeaponsHolder", camera, new Vector3(0.3f, -0.3f, 0.3f));
        EntitySoundPlayer weaponSounds = Sounds(holder.transform, "Weapons");
        // Every tool starts inactive, with a trigger 2 long from its pivot forward (z 0 to 2), a
        // Mesh child as meshHolder and the weapons' shared sound player. T picks the Tool
        // subclass.
        GameObject Tool<T>(string name) where T : Tool
        {
            GameObject tool = Make(name, holder.transform);
            tool.SetActive(false);
            Box(tool, new Vector3(0, 0, 1), new Vector3(0.5f, 0.5f, 2), true);
            Set(tool.AddComponent<T>(), "soundPlayer", weaponSounds, "meshHolder", Make("Mesh", tool.transform).transform,
                "targetOffset", new Vector3(0, 0, 0.3f), "targetRotation", new Vector3(60, 0, 0));
            return tool;
        }
        // The cannon is kept in a variable so that its particles can be set; the shovel and axe
        // are built inline as arguments below.
        GameObject gun = Tool<FartCannon>("FartCannon");
        Set(gun.GetComponent<FartCannon>(), "fartParticles", Make("FartParticles", gun.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        // The holder gets the three tool objects by reference, the same inventory resource as the
        // root spots, an equipTime of 0.25 and a start offset 0.5 below each tool's place.
        Set(holder.AddComponent<WeaponsHolder>(), "equipTime", 0.25f, "weaponEquipStartPosition", new Vector3(0, -0.5f, 0),
            "shovelRef", Tool<Shovel>("Shovel"), "axeRef", Tool<Axe>("Axe"), "gunRef", gun, "inventory", Inventory);
    }

    private static void BuildHud(Transform canvas, GameManager game)
    {
        GameObject hud = Make("HUD", canvas, typeof(RectTransform), typeof(InteractionUI));
        var pull = Make("PullSlider", hud.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // Root's pull value runs to 100.
        pull.maxValue = 100;
        Set(hud.GetComponent<InteractionUI>(), "notationText", Text(hud.transform, "Notation"), "pullSlider", pull);

        GameObject screens = Make("ExitScreens", canvas, typeof(RectTransform), typeof(ExitLevelScreen));
        var exit = screens.GetComponent<ExitLevelScreen>();
        GameObject win = Make("WinScreen", screens.transform, typeof(RectTransform));
        Text(win.transform, "WinText", "You won!");
        // Both screens' buttons are named Menu, and both call ToMenu.
        Button(win.transform, "Menu", exit.ToMenu);
        GameObject lose = Make("LoseScreen", screens.transform, typeof(RectTransform));
        Text(lose.transform, "LoseText", "You lost!");
        Button(lose.transform, "Menu", exit.ToMenu);
        Set(exit, "winScreen", win, "loseScreen", lose);

        GameObject start = Make("StartPanel", canvas, typeof(RectTransform));
        Text(start.transform, "StartText", "Pull roots, buy tools, beat the boss");
        Button(start.transform, "Start", () =>
        {
            game.StartGame();
            start.SetActive(false);
        });
    }

    private static GameObject BuildShop(Transform canvas)
    {
        GameObject shop = Make("Shop", canvas, typeof(RectTransform));
        // The shop starts hidden; the ShopComputer built in BuildGame receives it as shopUI, and
        // the Close button below hides it again.
        shop.SetActive(false);
        var manager = shop.AddComponent<ShopManager>();
        Sounds(shop.transform, "Shop");
        Transform items = Make("Items", shop.transform, typeof(RectTransform)).transform;
        // One item is made per InventoryItemType value, five in all, named like AxeItem with
        // children TitleAxe, CostAxe and BuyAxe.
        foreach (InventoryItemType type in Enum.GetValues(typeof(InventoryItemType)))
        {
            var item = Make(type + "Item", items, typeof(RectTransform), typeof(ShopItem)).GetComponent<ShopItem>();
            item.type = type;
            // item is declared inside the loop, so each Buy button calls PurchaseItem on its own
            // item.
            Set(item, "_title", Text(item.transform, "Title" + type), "_cost", Text(item.transform, "Cost" + type),
                "_thumbnail", Make("Thumbnail", item.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>(),
                "_buyBTN", Button(item.transform, "Buy" + type, item.PurchaseItem));
        }
        // items can be cast to RectTransform because Make gave it one. Field names such as
        // alterBoxPrefab are kept exactly as they stand, since Host.Set finds fields by name.
        Set(manager, "parent", (RectTransform)items, "rootCount", Text(shop.transform, "RootCount"),
            "alertPanel", Make("Alerts", shop.transform, typeof(RectTransform)).transform,
            "alterBoxPrefab", BuildAlert("Alert"), "messageBoxPrefab", BuildAlert("Message"));
        Button(shop.transform, "Close", () =>
        {
            shop.SetActive(false);
            manager.CloseShop();
        });
        return shop;
    }

    #endregion
}
