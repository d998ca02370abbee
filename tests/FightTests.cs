/*
 * Plays the fight side of the game: evil roots that grow from a pulled spot, chase and are killed,
 * their spawn limit, the boss raised by the fifteenth defeat and its attacks, the player's health,
 * the courier's parcel and the exit screens. Tests start the game scene, drive keys and time
 * through Game and Host, and read private fields with Game.Field to see which state a script
 * reached.
 */
using System.Linq;
using BelviLin.FirstPersonController;
using Roots.EvilRoot;
using Roots.Inventory;
using Roots.Player;
using SoundPlayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Evil roots, the boss, the player's health, parcels and the exit screens.
public class FightTests
{
    /// <summary>
    /// The first EvilRootController found, or null once none exist.
    /// </summary>
    private static EvilRootController EvilRoot => Object.FindObjectOfType<EvilRootController>();

    // Pulls the root ahead with every regrowth of its spot set to turn evil.
    private static void GrowEvilRoot()
    {
        Game.Start();
        GameManager.instance.ActivateEvilRootSpawn();
        // Host.Set writes the spot's private chance; eleven E presses, a full pull as in
        // PlayTests, then uproot the root in view, and the evil root gets up to 10 seconds to
        // appear.
        Host.Set(GameObject.Find("RootSpot2").GetComponent<RootSpot>(), "evilRootSpawnChance", 100f);
        for (int i = 0; i < 11; i++) Game.Key(KeyCode.E);
        Game.Until(() => EvilRoot != null, 10);
    }

    [Fact]
    public void EvilRootRisesSpawnsChasesAndHurtsOnTouch()
    {
        GrowEvilRoot();
        EvilRootController root = EvilRoot;
        // The root starts below -0.8, stands at -0.8 when growing begins, with no health bar yet,
        // shows a full bar on spawning and is at 0 about 1.3 seconds later.
        Assert.True(root.transform.position.y < -0.8f);
        Game.Until(() => Game.Field<EvilRootState>(root, "currentState") == EvilRootState.growing, 6);
        Assert.Equal(-0.8f, root.transform.position.y, 3);
        Assert.Null(GameObject.Find("Health"));
        Game.Until(() => Game.Field<EvilRootState>(root, "currentState") == EvilRootState.spawning, 4);
        Assert.Equal(1f, GameObject.Find("Healthbar").GetComponent<Image>().fillAmount);
        Host.Run(1.3f);
        Assert.Equal(0f, root.transform.position.y, 3);
        Game.Until(() => Game.Field<EvilRootState>(root, "currentState") == EvilRootState.battle, 2);

        // In battle it closes on the player within 0.2 seconds.
        float distance = Vector3.Distance(root.transform.position, Game.Player.transform.position);
        Host.Run(0.2f);
        Assert.True(Vector3.Distance(root.transform.position, Game.Player.transform.position) < distance);
        // Touching the player bruises them and kills the root at once; the body goes within a
        // further 1.1 seconds.
        Game.Until(() => Game.Text("HealthText") == "Bruised", 3);
        Assert.Equal(EvilRootState.dead, Game.Field<EvilRootState>(root, "currentState"));
        Host.Run(1.1f);
        Assert.False(root);
    }

    [Fact]
    public void ToolKillsAnEvilRootAndItsSpotRegrows()
    {
        GrowEvilRoot();
        Game.Until(() => Game.Field<EvilRootState>(EvilRoot, "currentState") == EvilRootState.growing, 6);
        // From (0, 1, 1.5) the root is in the cannon's reach; the 0.3 seconds after key 3 bring
        // the cannon out before the click fires it.
        Game.Player.transform.position = new Vector3(0, 1, 1.5f);
        Game.Own(InventoryItemType.FartCannon);
        Game.Key(KeyCode.Alpha3);
        Host.Run(0.3f);
        Game.Key(KeyCode.Mouse0);
        Host.Run(0.5f);
        Assert.Equal(EvilRootState.dead, Game.Field<EvilRootState>(EvilRoot, "currentState"));
        Assert.Equal(1, Game.Field<int>(GameManager.instance, "_eveilDefeted"));
        // Damaging a dead root does not count a second defeat.
        EvilRoot.DealDamangeToRoot(1);
        Assert.Equal(1, Game.Field<int>(GameManager.instance, "_eveilDefeted"));
        Host.Run(1.1f);
        Assert.Null(EvilRoot);
        // The spot's chance is still 100, so the regrowth is evil again.
        Game.Until(() => EvilRoot != null, 8);
    }

    [Fact]
    public void ToolHitsTheEvilRootAheadOfATurnedPlayerAndAShovelOnlyHurtsIt()
    {
        GrowEvilRoot();
        EvilRootController root = EvilRoot;
        Game.Until(() => Game.Field<EvilRootState>(root, "currentState") == EvilRootState.growing, 6);
        // Turn(45, 0) gives 90 degrees of yaw, as PlayTests shows, so the player faces along +x.
        Game.Player.transform.position = new Vector3(-1.5f, 1, 3);
        Game.Turn(45, 0);
        // Where the shovel's box would reach if it did not turn with the player.
        var behind = Object.Instantiate(Resources.Load<GameObject>("EvilRoot"), new Vector3(-1.2f, -0.8f, 4), Quaternion.identity)
            .GetComponent<EvilRootController>();
        Game.Own(InventoryItemType.Shovel);
        Game.Key(KeyCode.Alpha1);
        Host.Run(0.3f);
        Game.Key(KeyCode.Mouse0);
        Host.Run(0.3f);
        // One shovel hit takes the root from 4 to 3; the copy at the unturned reach keeps all 4.
        Assert.Equal(3, Game.Field<int>(root, "currentHealth"));
        Assert.Equal(4, Game.Field<int>(behind, "currentHealth"));

        Game.Until(() => Game.Field<EvilRootState>(root, "currentState") == EvilRootState.spawning, 4);
        Host.Frame();
        // The bar shows current over full health, 3 / 4 = 0.75.
        Assert.Equal(0.75f, root.GetComponentInChildren<Image>().fillAmount);

        // Killed after its stomp, before the battle starts.
        Host.Run(1.3f);
        // The last 3 health; the Sleep lets real time pass, not game time, before the frame that
        // checks the state.
        root.DealDamangeToRoot(3);
        System.Threading.Thread.Sleep(700);
        Host.Frame();
        Assert.Equal(EvilRootState.dead, Game.Field<EvilRootState>(root, "currentState"));
    }

    [Fact]
    public void EvilRootsSpawnOnlyWhenOnAndBelowTheMaximum()
    {
        Game.Start();
        GameManager game = GameManager.instance;
        // Spawning is off until activated, then allowed up to maxEvilRootCount live roots; one
        // defeat frees a slot.
        Assert.False(game.CanEvilRootSpawn());
        game.ActivateEvilRootSpawn();
        for (int i = 0; i < game.maxEvilRootCount; i++)
        {
            Assert.True(game.CanEvilRootSpawn());
            game.EvilRootSpawned();
        }
        Assert.False(game.CanEvilRootSpawn());
        game.EvilRootDefeated();
        Assert.True(game.CanEvilRootSpawn());
    }

    [Fact]
    public void FifteenthDefeatRaisesTheBossThatToolsBeat()
    {
        Game.Start();
        GameManager game = GameManager.instance;
        for (int i = 0; i < 14; i++) game.EvilRootDefeated();
        Host.Run(2);
        Assert.Equal(-6f, game.boss.transform.position.y);
        // The fifteenth defeat swaps level music for boss music; the boss finishes rising between
        // 5.5 and 6.1 seconds, and only then is its script enabled.
        game.EvilRootDefeated();
        Assert.True(Game.Source(GlobalSoundPlayer.I.gameObject, SoundType.BossMusic).isPlaying);
        Assert.False(Game.Source(GlobalSoundPlayer.I.gameObject, SoundType.LevelMusic).isPlaying);
        Host.Run(5.5f);
        Assert.False(game.bossScript.enabled);
        Host.Run(0.6f);
        Assert.Equal(-0.25f, game.boss.transform.position.y, 3);
        Assert.True(game.bossScript.enabled);

        // A later defeat with level music restarted leaves it playing.
        GlobalSoundPlayer.I.PlaySound(SoundType.LevelMusic, true);
        game.EvilRootDefeated();
        Host.Run(1);
        Assert.True(Game.Source(GlobalSoundPlayer.I.gameObject, SoundType.LevelMusic).isPlaying);

        Game.Own(InventoryItemType.Axe);
        // An axe hit from (0, 1, 12.5) leaves the boss at 18; eight hits of 2 leave 2 and no win
        // screen, and the ninth reaches 0, shows WinScreen, stops time and shows the cursor.
        Game.Player.transform.position = new Vector3(0, 1, 12.5f);
        Game.Key(KeyCode.Alpha2);
        Host.Run(0.3f);
        Game.Key(KeyCode.Mouse0);
        Host.Run(0.1f);
        Assert.Equal(18, Game.Field<int>(game.bossScript, "health"));
        for (int i = 0; i < 8; i++) game.bossScript.Damage(2);
        Assert.Null(GameObject.Find("WinScreen"));
        game.bossScript.Damage(2);
        Assert.NotNull(GameObject.Find("WinScreen"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void BossRestsThenStompsNearbyOrChargesAndFires()
    {
        Game.Start();
        GameManager game = GameManager.instance;
        game.boss.transform.localPosition = new Vector3(0, -0.25f, 0);
        game.bossScript.enabled = true;
        Light light = game.boss.GetComponentInChildren<Light>();
        Game.Player.transform.position = new Vector3(0, 1, 11);
        // With the player near, the boss rests 1.5 seconds, is above 6 within the next second and
        // lands 0.6 seconds later, bruising the player.
        Host.Run(1.5f);
        Assert.Equal(-0.25f, game.boss.transform.position.y);
        Host.Run(1);
        Assert.True(game.boss.transform.position.y > 6);
        Host.Run(0.6f);
        Assert.Equal(-0.25f, game.boss.transform.position.y, 3);
        Assert.Equal("Bruised", Game.Text("HealthText"));

        // The next stomp lands after the player has left.
        Host.Run(2.2f);
        Assert.True(game.boss.transform.position.y > 0);
        // Moved away mid-jump, the player is not hurt by the landing.
        Game.Player.transform.position = new Vector3(0, 1, 0);
        Host.Run(0.8f);
        Assert.Equal(-0.25f, game.boss.transform.position.y, 3);
        Assert.Equal("Bruised", Game.Text("HealthText"));

        // Then a charge: the light goes off, returns after a second and goes off again when
        // LaserHit appears, and the laser takes the player from Bruised to Hurt.
        Host.Run(1.5f);
        Assert.False(light.enabled);
        Host.Run(1);
        Assert.True(light.enabled);
        Assert.Null(GameObject.Find("LaserHit"));
        Game.Until(() => GameObject.Find("LaserHit") != null, 3);
        Assert.False(light.enabled);
        Game.Until(() => Game.Text("HealthText") == "Hurt", 3);
    }

    [Fact]
    public void HealthShowsItsStateAndTheLastHitLoses()
    {
        Game.Start();
        var health = Game.Player.GetComponent<PlayerHealthManager>();
        var hurt = Game.Player.GetComponent<AudioSource>();
        // The icon starts green; after one of the three hits that kill, it sits at Lerp(red,
        // green, 2/3).
        Image icon = Game.Find<Image>("HealthIcon");
        Assert.Equal("Healthy", Game.Text("HealthText"));
        Assert.Equal(Color.green, icon.color);

        health.DamagePlayer();
        Assert.Equal("Bruised", Game.Text("HealthText"));
        Assert.Equal("Bruised", icon.sprite.name);
        Assert.Equal(Color.Lerp(Color.red, Color.green, 2 / 3f), icon.color);
        Assert.True(hurt.isPlaying);
        // The flash is nearly opaque the frame after the hit, about half faded by 0.2 seconds and
        // gone, with the hurt sound, by 0.6.
        Image flash = Game.Find<Image>("DamageIndicator");
        Host.Frame();
        Assert.True(flash.color.a > 0.9f);
        Host.Run(0.2f);
        Assert.InRange(flash.color.a, 0.3f, 0.7f);
        Host.Run(0.4f);
        Assert.Null(GameObject.Find("DamageIndicator"));
        Assert.False(hurt.isPlaying);

        health.DamagePlayer();
        Assert.True(hurt.isPlaying);
        // The third hit kills: LoseScreen shows, time stops and the controller cannot move; a
        // further hit changes nothing.
        health.DamagePlayer();
        Assert.Equal("Dead", Game.Text("HealthText"));
        Assert.NotNull(GameObject.Find("LoseScreen"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Game.Player.GetComponent<FirstPersonController>().canMove);
        health.DamagePlayer();
        Assert.Equal("Dead", Game.Text("HealthText"));
    }

    [Fact]
    public void CourierDropsAParcelThatIsCarriedAndThrownAway()
    {
        Game.Start();
        // The parcel may take up to 65 seconds to appear, then settles within 3 seconds at y 0.2
        // with x below 3.
        Game.Until(() => Object.FindObjectOfType<ThrowablePackage>() != null, 65);
        var parcel = Object.FindObjectOfType<ThrowablePackage>();
        Host.Run(3);
        Assert.Equal(0.2f, parcel.transform.position.y, 2);
        Assert.True(parcel.transform.position.x < 3);

        // Standing 2 units behind it and 0.8 up, aiming at it shows the pick-up hint.
        Game.Player.transform.position = parcel.transform.position + new Vector3(0, 0.8f, -2);
        Game.Aim(parcel.transform.position);
        Assert.Equal("E - pick up", Game.Text("Notation"));
        Game.Key(KeyCode.E);
        Host.Run(0.6f);
        Game.Player.transform.position = new Vector3(-3, 1, 4.2f);
        Game.Aim(new Vector3(-3, 1, 6));
        Host.Frame();
        // Held one unit ahead of the camera and 0.2 below, with the hint now offering the throw.
        Assert.Equal(Game.Camera.transform.position + Game.Camera.transform.forward - Vector3.up * 0.2f, parcel.transform.position);
        Assert.Equal("E - throw", Game.Text("Notation"));

        Game.Key(KeyCode.E);
        // The null check waits for a DropPackage source to exist; the parcel is removed within a
        // second of its drop sound.
        Game.Until(() => Game.Source(parcel.gameObject, SoundType.DropPackage)?.isPlaying == true, 2);
        Game.Until(() => !parcel, 1);
    }

    [Fact]
    public void ExitScreensStartHiddenAndLeadToTheMenu()
    {
        Game.Start();
        Assert.Null(GameObject.Find("WinScreen"));
        Assert.Null(GameObject.Find("LoseScreen"));
        // The win screen's Menu button loads the Menu scene.
        ExitLevelScreen.I.ShowWinScreen();
        Game.Click("Menu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
