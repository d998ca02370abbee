/*
 * Plays the rest of the game: the menu's settings and new run, the paused start, moving and
 * looking, crouch and zoom, focus and the interaction layer, pulling and regrowing roots, the shop
 * and the weapons. Most tests start the game with Game.Start, then press keys and run game seconds
 * through Host before checking what the scripts produced.
 */
using System.Linq;
using BelviLin.FirstPersonController;
using Roots.Inventory;
using Roots.Player;
using SoundPlayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The menu, the start, moving and looking, focus, pulling roots, the shop and the weapons.
public class PlayTests
{
    private static FirstPersonController Controller => Game.Player.GetComponent<FirstPersonController>();

    /// <summary>
    /// The root within 0.1 of x = 0, or null while none exists, as after it is pulled.
    /// </summary>
    private static Root CenterRoot => Object.FindObjectsOfType<Root>().FirstOrDefault(r => Mathf.Abs(r.transform.position.x) < 0.1f);

    private static void Pull(int presses)
    {
        // Each press is Game.Key, a tap of E and two frames.
        for (int i = 0; i < presses; i++) Game.Key(KeyCode.E);
    }

    [Fact]
    public void MenuSetsQualityVolumeAndANewRun()
    {
        Scenes.Register();
        // A leftover run, 9 roots and an owned axe, set before the menu loads so its reset can be
        // checked.
        Game.Inventory.rootCount = 9;
        Game.Own(InventoryItemType.Axe);
        SceneManager.LoadScene(0);
        Host.Frame();

        // The menu opens at quality level 2 with that level's button disabled, and clears the run.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(Game.Find<Button>("High").interactable);
        Assert.Equal(0, Game.Inventory.rootCount);
        Assert.DoesNotContain(Game.Inventory.itemList, i => i.purchased);
        Game.Click("Low");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Game.Find<Button>("Low").interactable);
        Assert.True(Game.Find<Button>("High").interactable);

        // The volume set on the slider survives a reload of the menu.
        Game.Find<Slider>("Volume").value = -12;
        SceneManager.LoadScene(0);
        Host.Frame();
        Assert.Equal(-12f, Game.Find<Slider>("Volume").value);

        Game.Click("Play");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene(0);
        Host.Frame();
        Game.Click("Quit");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void GameOpensPausedUntilStart()
    {
        Scenes.Register();
        SceneManager.LoadScene(1);
        Host.Frame();
        // Until Start, time is stopped and the cursor visible but confined, so half a second of W
        // leaves the player at (0, 1, 0).
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Game.Hold(KeyCode.W, 0.5f);
        Assert.Equal(new Vector3(0, 1, 0), Game.Player.transform.position);

        Game.Click("Start");
        // Start resumes time, hides and locks the cursor and starts the level music.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Game.Source(GlobalSoundPlayer.I.gameObject, SoundType.LevelMusic).isPlaying);
        Game.Hold(KeyCode.W, 0.5f);
        Assert.True(Game.Player.transform.position.z > 1);
    }

    [Fact]
    public void PlayerWalksSprintsLooksJumpsAndStepsOnTheFloor()
    {
        Game.Start();
        Transform player = Game.Player.transform;
        GameObject.Find("Floor").tag = "Footsteps/Wood";

        Game.Hold(KeyCode.W, 1);
        // One second each: walking covers 3 units, sprinting 4.5 more to 7.5, and strafing right 3
        // along x.
        Assert.Equal(3f, player.position.z, 1);
        Assert.NotNull(Game.Source(Game.Player, SoundType.FootstepWood));
        Host.Press(KeyCode.LeftShift);
        Game.Hold(KeyCode.W, 1);
        Host.Release(KeyCode.LeftShift);
        Assert.Equal(7.5f, player.position.z, 1);
        Game.Hold(KeyCode.D, 1);
        Assert.Equal(3f, player.position.x, 1);

        Game.Turn(45, 0);
        // Turn(45, 0) gives 90 degrees of yaw, and the pitch stops at 80 degrees either way
        // however far the mouse moves.
        Assert.Equal(90f, player.eulerAngles.y, 1);
        Game.Turn(0, -100);
        Assert.Equal(80f, Game.Pitch, 1);
        Game.Turn(0, 100);
        Assert.Equal(-80f, Game.Pitch, 1);

        Game.Key(KeyCode.Space);
        // A jump clears 1.8 within 0.25 seconds and is back on the ground at 1 by 0.75.
        Host.Run(0.25f);
        Assert.True(player.position.y > 1.8f);
        Host.Run(0.5f);
        Assert.Equal(1f, player.position.y, 3);
        Assert.True(Game.Player.GetComponent<CharacterController>().isGrounded);
    }

    [Fact]
    public void CrouchStaysUnderALowCeilingAndZoomReturns()
    {
        Game.Start();
        var body = Game.Player.GetComponent<CharacterController>();
        // LeftControl toggles crouch, the body going between 2 and 0.5 high within half a second.
        Game.Key(KeyCode.LeftControl);
        Host.Run(0.5f);
        Assert.Equal(0.5f, body.height);
        Game.Key(KeyCode.LeftControl);
        Host.Run(0.5f);
        Assert.Equal(2f, body.height);

        Game.Key(KeyCode.LeftControl);
        Host.Run(0.5f);
        // A ceiling 2 above the crouched player keeps the next toggle from standing up.
        var ceiling = new GameObject("Ceiling");
        ceiling.transform.position = Game.Player.transform.position + new Vector3(0, 2, 0);
        ceiling.AddComponent<BoxCollider>().size = new Vector3(3, 0.2f, 3);
        Game.Key(KeyCode.LeftControl);
        Host.Run(0.5f);
        Assert.Equal(0.5f, body.height);

        // Holding the right button zooms to a field of view of 30 within 0.4 seconds; releasing
        // returns it to 60.
        Host.Press(KeyCode.Mouse1);
        Host.Run(0.4f);
        Assert.Equal(30f, Game.Camera.fieldOfView);
        Host.Release(KeyCode.Mouse1);
        Host.Run(0.4f);
        Assert.Equal(60f, Game.Camera.fieldOfView);
    }

    [Fact]
    public void FocusShowsTheHintAndOnlyTheInteractionLayerTakesE()
    {
        Game.Start();
        Assert.Equal("E - Pull root", Game.Text("Notation"));
        Game.Turn(45, 0);
        Assert.Equal("", Game.Text("Notation"));
        Game.Turn(-45, 0);
        // On layer 0 the root is still focused and hinted, but E opens no pull slider; back on the
        // Interactable layer one press sets it to about 9.
        CenterRoot.gameObject.layer = 0;
        Game.Key(KeyCode.E);
        Assert.Equal("E - Pull root", Game.Text("Notation"));
        Assert.Null(GameObject.Find("PullSlider"));
        CenterRoot.gameObject.layer = LayerMask.NameToLayer("Interactable");
        Game.Key(KeyCode.E);
        Assert.Equal(9f, Game.Find<Slider>("PullSlider").value, 0);
    }

    [Fact]
    public void PulledRootPaysAndItsSpotRegrowsAPullableRoot()
    {
        Game.Start();
        Root root = CenterRoot;
        Pull(11);
        // A full pull lifts the root to 0.5; it is paid for between 1.4 and 1.6 seconds later, the
        // hint clears and it is gone by 2.1.
        Assert.Equal(0.5f, root.transform.position.y, 2);
        Host.Run(1.4f);
        Assert.Equal(0, Game.Inventory.rootCount);
        Host.Run(0.2f);
        Assert.Equal(1, Game.Inventory.rootCount);
        Assert.Equal("", Game.Text("Notation"));
        Host.Run(0.5f);
        Assert.False(root);

        Game.Until(() => CenterRoot != null, 8);
        // The regrown root starts below full scale and cannot be pulled until it reaches it,
        // within 5 seconds.
        Assert.True(CenterRoot.transform.localScale.x < 1);
        Pull(1);
        Assert.Null(GameObject.Find("PullSlider"));
        Host.Run(5);
        Assert.Equal(Vector3.one, CenterRoot.transform.localScale);
        // With the booster a full pull pays 2, taking the count from 1 to 3.
        GameManager.instance.boosterActive = true;
        Pull(11);
        Host.Run(1.6f);
        Assert.Equal(3, Game.Inventory.rootCount);
    }

    [Fact]
    public void PullDecaysAndTheRootSinksBack()
    {
        Game.Start();
        // Five presses put the pull at 45 to 50; a second without pressing drops it to 15 to 20 as
        // the root sinks, and another second settles the root at 0.
        Pull(5);
        float lifted = CenterRoot.transform.position.y;
        Assert.InRange(Game.Find<Slider>("PullSlider").value, 45, 50);
        Host.Run(1);
        Assert.InRange(Game.Find<Slider>("PullSlider").value, 15, 20);
        Assert.True(CenterRoot.transform.position.y < lifted);
        Host.Run(1);
        Assert.Equal(0f, CenterRoot.transform.position.y);
    }

    [Fact]
    public void ShopSellsWhatThePlayerCanPayFor()
    {
        Game.Start();
        Game.OpenShop();
        // The open shop shows the cursor and stops both movement and weapons.
        Assert.True(Cursor.visible);
        Assert.False(Controller.canMove);
        Assert.False(WeaponsHolder.I.canWeapon);

        // With no roots the shovel is refused with an alert, and nothing is bought or enabled.
        Game.Click("BuyShovel");
        Assert.Equal("not enough roots", Game.Text("AlertText"));
        Assert.DoesNotContain(Game.Inventory.itemList, i => i.purchased);
        Assert.False(GameManager.instance.evilRootsCanSpaw);

        Game.Inventory.rootCount = 14;
        // The booster alone does not enable evil roots; the axe does, and its button greys once
        // bought.
        Game.Click("BuyBooster");
        Assert.True(GameManager.instance.boosterActive);
        Assert.False(GameManager.instance.evilRootsCanSpaw);
        // The axe costs exactly what is left, and counts as a weapon.
        Game.Click("BuyAxe");
        Assert.Equal(0, Game.Inventory.rootCount);
        Assert.False(Game.Find<Button>("BuyAxe").interactable);
        Assert.Equal("purchased item", Game.Text("MessageText"));
        Assert.True(GameManager.instance.evilRootsCanSpaw);
        Game.Inventory.rootCount = 16;
        Game.Click("BuyFartCannon");
        // Buying the fart cannon stops the level music.
        Assert.False(Game.Source(GlobalSoundPlayer.I.gameObject, SoundType.LevelMusic).isPlaying);

        Game.Click("BuyHealthpack");
        Assert.Equal(4, Game.Inventory.rootCount);
        Game.Player.GetComponent<PlayerHealthManager>().DamagePlayer();
        // After a hit the healthpack costs 4, from 4 to 0, restores health and stays buyable.
        Game.Click("BuyHealthpack");
        Assert.Equal(0, Game.Inventory.rootCount);
        Assert.Equal("Healthy", Game.Text("HealthText"));
        Assert.True(Game.Find<Button>("BuyHealthpack").interactable);

        // Closing removes the shop and gives back movement, weapons and the locked cursor.
        Game.Click("Close");
        Assert.Null(GameObject.Find("Shop"));
        Assert.True(Controller.canMove);
        Assert.True(WeaponsHolder.I.canWeapon);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void WeaponsEquipOnlyWhenBoughtAndSwingOncePerUse()
    {
        Game.Start();
        Game.Own(InventoryItemType.Shovel);
        // The axe is not owned, so key 2 equips nothing; key 1 brings the shovel out to its local
        // zero within 0.3 seconds.
        Game.Key(KeyCode.Alpha2);
        Assert.Null(GameObject.Find("Axe"));
        Game.Key(KeyCode.Alpha1);
        GameObject shovel = GameObject.Find("Shovel");
        Assert.NotNull(shovel);
        Host.Run(0.3f);
        Assert.Equal(Vector3.zero, shovel.transform.localPosition);

        Transform mesh = shovel.GetComponentsInChildren<Transform>().First(t => t.name == "Mesh");
        // A click swings the mesh forward past 0.1.
        Game.Key(KeyCode.Mouse0);
        Host.Run(0.3f);
        Assert.True(mesh.localPosition.z > 0.1f);
        // Neither a switch nor a click mid-swing takes.
        Game.Key(KeyCode.Alpha1);
        Game.Key(KeyCode.Mouse0);
        Assert.NotNull(GameObject.Find("Shovel"));
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, mesh.localPosition);
        Game.Key(KeyCode.Mouse0);
        Host.Run(0.3f);
        Assert.True(mesh.localPosition.z > 0.1f);
        Host.Run(0.5f);

        // Pressing the equipped shovel's key again puts it away.
        Game.Key(KeyCode.Alpha1);
        Assert.Null(GameObject.Find("Shovel"));
    }
}
