using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Loads the example's scenes and plays them as the host does.
internal static class Game
{
    public static void Menu()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    // The game scene, started, the player's view level.
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(1);
        Host.Frame();
        Click("Start");
    }

    // The example's scenes plus a scene "Test" that the test builds, loaded.
    public static void Scene(System.Action build)
    {
        Scenes.Register();
        Host.AddScene("Test", build);
        SceneManager.LoadScene("Test");
        Host.Frame();
    }

    // What the code under test writes to standard output.
    public static string Output(System.Action action)
    {
        var writer = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return writer.ToString();
    }

    public static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().OnPointerClick(new PointerEventData());
        Host.Frame();
    }

    public static void Key(KeyCode key)
    {
        Host.Tap(key);
        Host.Frame();
        Host.Frame();
    }

    public static void Turn(float x, float y)
    {
        Host.Mouse(x, y);
        Host.Frame();
    }

    // Turns to the shop computer behind the start point and opens it.
    public static void OpenShop()
    {
        Turn(90, 0);
        Key(KeyCode.E);
    }

    public static string Text(string name) => GameObject.Find(name)?.GetComponent<TMP_Text>().text;

    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static GameObject Player => GameObject.FindWithTag("Player");
}
