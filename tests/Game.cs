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

    public static Camera Camera => Player.GetComponentInChildren<Camera>();

    // Turns body and camera toward a point with the mouse, as a player would.
    public static void Aim(Vector3 target)
    {
        Vector3 d = target - Camera.transform.position;
        float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
        float turn = (yaw - Player.transform.eulerAngles.y + 540) % 360 - 180;
        Turn(turn / 2, (Pitch - pitch) / 2);
    }

    // Degrees below the horizon.
    public static float Pitch => (Camera.transform.localRotation.eulerAngles.x + 180) % 360 - 180;

    public static void Hold(KeyCode key, float seconds)
    {
        Host.Press(key);
        Host.Run(seconds);
        Host.Release(key);
    }

    // Runs frames until the condition holds, or until both the game seconds and as many real seconds
    // have passed (a Task.Delay counts real time).
    public static void Until(System.Func<bool> condition, float seconds)
    {
        float end = Time.unscaledTime + seconds;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition() && (Time.unscaledTime < end || clock.Elapsed.TotalSeconds < seconds))
        {
            Host.Frame();
            System.Threading.Thread.Sleep(1);
        }
        Xunit.Assert.True(condition());
    }

    public static AudioSource Source(GameObject holder, SoundPlayer.SoundType type) =>
        holder.GetComponentsInChildren<AudioSource>().FirstOrDefault(s => s.clip?.name == type.ToString());

    public static Roots.Inventory.InventorySO Inventory => Resources.Load<Roots.Inventory.InventorySO>("inventory");

    public static void Own(Roots.Inventory.InventoryItemType type) => Inventory.itemList.First(i => i.itemType == type).purchased = true;

    public static string Text(string name) => GameObject.Find(name)?.GetComponent<TMP_Text>().text;

    // A private field of a script, as the inspector would show it.
    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);

    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static GameObject Player => GameObject.FindWithTag("Player");
}
