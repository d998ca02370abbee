// The host: plays the game's scenes as the Unity player would, one typed command a line.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Scene 0 is loaded and one frame is run before the first print, so the opening state shows
    /// before any command. The loop stops at the end of input or once Host.Quit is set, which
    /// Application.Quit does.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Frame();
        Print();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            // Anything after '#' is a comment, and repeated spaces are dropped, so "hold W 1.5  #
            // walk" gives the words hold, W and 1.5. A blank or comment-only line runs no frame
            // and prints nothing.
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                Play(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                // Only format, argument, index and null errors land here, such as a missing word,
                // a bad number or an unknown key name. The line is reported, the scene is printed
                // and reading goes on, while any other exception ends the program.
                Console.WriteLine($"Cannot do '{line.Trim()}': {e.Message}");
            }
            Print();
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Play(string[] words)
    {
        switch (words[0])
        {
            case "key":
                // A frame down and a frame up, so that the next key is a new press.
                Host.Tap(Enum.Parse<KeyCode>(words[1]));
                Host.Frame();
                Host.Frame();
                break;
            case "hold":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                Host.Press(key);
                // The key stays held while Host.Run advances by the amount in the third word, and
                // one more frame after the release lets scripts see it go up.
                Host.Run(Number(words[2]));
                Host.Release(key);
                Host.Frame();
                break;
            case "turn":
                Host.Mouse(Number(words[1]), Number(words[2]));
                Host.Frame();
                break;
            case "wait":
                Host.Run(Number(words[1]));
                break;
            case "click":
                // The button is looked up by object name and clicked directly, with no pointer
                // position or raycast involved.
                GameObject.Find(words[1]).GetComponent<Button>().OnPointerClick(new PointerEventData());
                Host.Frame();
                break;
            case "slide":
                GameObject.Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                Host.Frame();
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    // The scene, then what the screen would show: texts, sliders, greyed-out buttons and where the player is.
    private static void Print()
    {
        var texts = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled).Select(t => $"{t.name}={t.text}");
        var sliders = UnityEngine.Object.FindObjectsOfType<Slider>().Where(s => s.enabled).Select(s => FormattableString.Invariant($"{s.name}={s.value:0.##}"));
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled && !b.interactable).Select(b => $"{b.name}=off");
        GameObject player = GameObject.FindWithTag("Player");
        var where = player == null ? new string[0] : new[] { FormattableString.Invariant(
            $"Player=({player.transform.position.x:F1}, {player.transform.position.y:F1}, {player.transform.position.z:F1}) facing {player.transform.eulerAngles.y:0}") };
        Console.WriteLine(string.Join(" | ", new[] { SceneManager.GetActiveScene().name }.Concat(texts).Concat(sliders).Concat(buttons).Concat(where)));
    }
}
