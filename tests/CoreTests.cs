/*
 * Exercises the scene manager's load history, the single SettingsManager kept across reloads, the
 * alert box's timer and a test interactable's log. Each test loads scenes through the Game
 * helpers, then advances the engine with Host.Frame or Host.Run before it checks, since loads and
 * updates happen during those frames.
 */
using System.Collections.Generic;
using System.Linq;
using BelviLin.Scene;
using UnityEngine;
using Xunit;
using BelviLinSceneManager = BelviLin.Scene.SceneManager;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

public class CoreTests
{
    [Fact]
    public void SceneManagerLoadsStepsBackAndReportsTheScene()
    {
        Game.Scene(() => new GameObject("Scenes").AddComponent<BelviLinSceneManager>());
        Host.Frame();
        var loaded = new List<string>();
        BelviLinSceneManager.I.LoadedScene += data => loaded.Add(data.sceneName);

        BelviLinSceneManager.I.LoadScene(new SceneData { sceneName = "Menu", sceneType = SceneType.Menu });
        Host.Frame();
        GameObject title = GameObject.Find("Title");
        // Loading the scene already loaded is not reported and keeps its objects, so the list
        // stays { "Menu" } and Title survives.
        BelviLinSceneManager.I.LoadScene(new SceneData { sceneName = "Menu" });
        Host.Frame();
        Assert.Equal(new[] { "Menu" }, loaded);
        Assert.True(title);

        // An additive load of Game keeps Menu's objects and leaves Menu the active scene.
        BelviLinSceneManager.I.LoadScene(new SceneData { sceneName = "Game", loadAdditionally = true });
        Host.Frame();
        Assert.True(GameManager.instance);
        Assert.True(title);
        Assert.Equal("Menu", UnitySceneManager.GetActiveScene().name);

        // Unloading steps back to Menu and reports it, giving Menu, Game, Menu; a second unload
        // has nothing to step back to.
        BelviLinSceneManager.I.UnloadScene();
        Host.Frame();
        Assert.False(GameManager.instance);
        Assert.Equal(new[] { "Menu", "Game", "Menu" }, loaded);
        BelviLinSceneManager.I.UnloadScene();
        Host.Frame();
        Assert.Equal(3, loaded.Count);

        // A single load leaves no scene to step back to.
        BelviLinSceneManager.I.LoadScene(new SceneData { sceneName = "Game" });
        Host.Frame();
        BelviLinSceneManager.I.UnloadScene();
        Host.Frame();
        Assert.True(GameManager.instance);
        // Only the single load of Game is reported, so the count goes from 3 to 4.
        Assert.Equal(4, loaded.Count);
    }

    [Fact]
    public void SettingsManagerKeepsOneCopyAcrossLoads()
    {
        Game.Menu();
        SettingsManager first = SettingsManager.I;
        UnitySceneManager.LoadScene(0);
        Host.Frame();
        UnitySceneManager.LoadScene(0);
        Host.Frame();

        Assert.Same(first, Object.FindObjectsOfType<SettingsManager>().Single());
        Assert.Same(first, SettingsManager.I);
    }

    [Fact]
    public void AlertBoxGoesOnceItsTimerHasPassed()
    {
        GameObject alert = null;
        Game.Scene(() => alert = new GameObject("Alert", typeof(AlertBox)));

        // The box is still there at 9.9 seconds and gone by 10.1.
        Host.Run(9.9f);
        Assert.True(alert);
        Host.Run(0.2f);
        Assert.False(alert);
    }

    [Fact]
    public void TestInteractablePrintsFocusInteractAndLoseFocus()
    {
        Game.Start();
        var tester = new GameObject("Tester");
        // Placed in the player's starting view, so the first frame focuses it, E interacts and the
        // turn takes focus away.
        tester.transform.position = new Vector3(0, 1.6f, 1.5f);
        tester.AddComponent<BoxCollider>();
        tester.AddComponent<TestInteractable>();

        string output = Game.Output(() =>
        {
            Host.Frame();
            Game.Key(KeyCode.E);
            Game.Turn(90, 0);
        });

        Assert.Equal(new[] { "OnFocus: Tester", "OnInteract: Tester", "OnLoseFocus: Tester" },
            output.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
    }
}
