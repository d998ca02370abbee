/*
 * Exercises the sound players, saving and reading player prefs, the master volume the options set
 * and the shop's item list. The prefs tests run inside WithPrefsFolder, which points the
 * persistent data path at a fresh temporary folder and resets the host, so only values the test
 * itself saved can be read back.
 */
using System;
using System.IO;
using System.Linq;
using BelviLin.Options;
using BelviLin.PlayerPrefs.Scripts;
using Roots.Inventory;
using SoundPlayer;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class DataTests
{
    [Fact]
    public void SoundPlayersPlayStopAndPauseFromTheirLibraries()
    {
        Game.Start();
        var player = Game.Player.GetComponent<EntitySoundPlayer>();

        // FootstepWood is in the player's library: it plays fully 3D, with volume and pitch within
        // 0.1 of 1.
        player.PlaySound(SoundType.FootstepWood);
        AudioSource wood = Game.Source(Game.Player, SoundType.FootstepWood);
        Assert.True(wood.isPlaying);
        Assert.InRange(wood.volume, 0.9f, 1.1f);
        Assert.InRange(wood.pitch, 0.9f, 1.1f);
        Assert.Equal(1f, wood.spatialBlend);
        player.StopSound(SoundType.FootstepWood);
        Assert.False(wood.isPlaying);
        // BossLaser is not in the player's library, so no source for it appears.
        player.PlaySound(SoundType.BossLaser);
        Assert.Null(Game.Source(Game.Player, SoundType.BossLaser));

        GameObject global = GlobalSoundPlayer.I.gameObject;
        AudioSource music = Game.Source(global, SoundType.LevelMusic);
        Assert.True(music.isPlaying && music.loop);
        // Playing GotFartCannon with LevelMusic listed pauses the music for 2.5 seconds: still
        // stopped at 2.4, playing again by 2.6.
        GlobalSoundPlayer.I.PlaySound(SoundType.GotFartCannon, false, new[] { SoundType.LevelMusic }, 2.5f);
        Assert.False(music.isPlaying);
        Assert.True(Game.Source(global, SoundType.GotFartCannon).isPlaying);
        Host.Run(2.4f);
        Assert.False(music.isPlaying);
        Host.Run(0.2f);
        Assert.True(music.isPlaying);
    }

    // Runs a test with the prefs file in a folder of its own.
    private static void WithPrefsFolder(Action test)
    {
        string folder = Path.Combine(Path.GetTempPath(), "roots-prefs-" + Guid.NewGuid());
        // Set before the reset so the fresh run uses this folder; the finally block clears it and
        // deletes the folder even when the test fails.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        try
        {
            Host.Reset();
            test();
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void PlayerPrefsAreReadBackFromTheFileInALaterRun()
    {
        WithPrefsFolder(() =>
        {
            PlayerPrefsManager.I.SavePref(new Pref<string> { PrefName = "Name", PrefValue = "Root" });
            PlayerPrefsManager.I.SavePref(new Pref<int> { PrefName = "Roots", PrefValue = 7 });
            PlayerPrefsManager.I.SavePref(new Pref<float> { PrefName = "Volume", PrefValue = 0.25f });
            // A bool pref is refused with a message on standard output and never stored, as the
            // HasKey check below shows.
            string output = Game.Output(() => PlayerPrefsManager.I.SavePref(new Pref<bool> { PrefName = "Flag", PrefValue = true }));
            Assert.Contains("Unhandled type: System.Boolean", output);

            // A second reset stands for a later run: values are read back from the file, and a
            // missing key gives the default passed in.
            Host.Reset();
            Assert.Equal("Root", PlayerPrefsManager.I.LoadPref("Name", ""));
            Assert.Equal(7, PlayerPrefsManager.I.LoadPref("Roots", 0));
            Assert.Equal(0.25f, PlayerPrefsManager.I.LoadPref("Volume", 1f));
            Assert.Equal(3, PlayerPrefsManager.I.LoadPref("Missing", 3));
            Assert.False(UnityEngine.PlayerPrefs.HasKey("Flag"));
        });
    }

    [Fact]
    public void OptionsSetTheMasterVolumeInDecibels()
    {
        WithPrefsFolder(() =>
        {
            // Read by reflection from the manager's private audioMixer field.
            var mixer = Game.Field<AudioMixer>(OptionsManager.I, "audioMixer");
            float Master()
            {
                mixer.GetFloat("Volume_Master", out float value);
                return value;
            }

            OptionsManager.I.LoadOptions();
            // The mixer gets decibels: -6.02 is 20·log10(0.5), and the -20 below is 20·log10(0.1).
            Assert.Equal(-6.02f, Master(), 2);
            PlayerPrefsManager.I.SavePref(new Pref<float> { PrefName = "Volume_Master", PrefValue = 0.1f });
            OptionsManager.I.LoadOptions();
            Assert.Equal(-20f, Master(), 3);
            OptionsManager.I.VolumeChanged("Volume_Master", 0);
            // A volume of 0 gives -80 rather than minus infinity.
            Assert.Equal(-80f, Master());
        });
    }

    [Fact]
    public void ShopListsEveryItemWithItsCostColouredByWhatThePlayerHas()
    {
        Game.Start();
        var inventory = Resources.Load<InventorySO>("inventory");
        // With 6 roots, one item costing exactly 6 and one costing more check both colours and
        // that an equal cost counts as affordable.
        inventory.rootCount = 6;
        Game.OpenShop();

        Assert.Equal(Enum.GetValues(typeof(InventoryItemType)).Length, inventory.itemList.Count);
        foreach (InventoryItem item in inventory.itemList)
        {
            Assert.Equal(item.itemType.ToString(), Game.Text("Title" + item.itemType));
            Assert.Equal(item.cost.ToString(), Game.Text("Cost" + item.itemType));
            Assert.Equal(item.cost <= 6 ? Color.green : Color.red, Game.Find<TMP_Text>("Cost" + item.itemType).color);
        }
        Assert.Equal("6", Game.Text("RootCount"));
        Assert.Contains(inventory.itemList, i => i.cost > 6);
        Assert.Contains(inventory.itemList, i => i.cost == 6);
    }
}
