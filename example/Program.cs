/*
 * Each input line becomes frames: Execute picks a command by its first word, a key command wraps
 * Run between Engine.Press and Engine.Release, and click and slide act on UI that Named finds
 * among active objects. Only Run advances time, so a command's effect shows after its frames,
 * while show prints the active hierarchy without running one.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the game's scripts. It loads MainScene, then plays one
/// typed command a line in frames of 0.02 s (a click or slide takes one) until its input ends or the game quits.
/// </summary>
public static class Program
{
    public const float FrameLength = .02f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(Loader.Scene.MainScene.ToString());
        // A frame runs before any input is read, so the first scene's scripts get Start and a
        // first Update before any command.
        Run(FrameLength);
        string line;
        while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string last = words[words.Length - 1];
        // IsDefined rejects numeric words that TryParse turns into a KeyCode with no name; command
        // words such as "click" are not key names and fall through to the later branches.
        if (Enum.TryParse(words[0], out KeyCode key) && Enum.IsDefined(key))
        {
            // Each key command is a fresh press, held for the given seconds or one frame.
            Engine.Press(key);
            // With more than one word, the last word gives the hold time, e.g. "W 0.5" holds W for
            // 25 frames; any words in between are ignored.
            Run(words.Length > 1 ? Seconds(last) : FrameLength);
            Engine.Release(key);
        }
        else if (words[0] == "wait" && words.Length == 2)
        {
            Run(Seconds(last));
        }
        else if (words[0] == "click" && words.Length == 2)
        {
            // Named prints a note and gives null for a missing button, so ?. skips the click, yet
            // a frame still runs.
            Named<Button>(words[1])?.onClick.Invoke();
            Run(FrameLength);
        }
        else if (words[0] == "slide" && words.Length == 3)
        {
            var slider = Named<Slider>(words[1]);
            if (slider) slider.value = Seconds(last);
            Run(FrameLength);
        }
        else if (line.Trim() == "show")
        {
            foreach (var root in Engine.Roots) Show(root, "");
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    private static float Seconds(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Run(float seconds)
    {
        // Rounds to whole frames with at least one: 0.1 s gives 5 frames, and zero or a negative
        // time gives 1.
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameLength));
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameLength);
        }
    }

    private static T Named<T>(string name) where T : Component
    {
        // If names repeat, the first component Active returns wins; objects that are inactive in
        // the hierarchy are not searched.
        T found = Engine.Active<T>().FirstOrDefault(component => component.name == name);
        if (!found) Console.WriteLine($"no active {typeof(T).Name} named {name}");
        return found;
    }

    private static void Show(GameObject gameObject, string indent)
    {
        if (!gameObject.activeSelf) return;
        string line = indent + gameObject.name;
        if (gameObject.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) line += $" text \"{text.text}\"";
        if (gameObject.GetComponent<Image>() is Image image) line += $" fill {image.fillAmount:0.00}" + (image.sprite ? " sprite " + image.sprite.name : "");
        if (gameObject.GetComponent<Slider>() is Slider slider) line += $" value {slider.value:0.00}";
        if (gameObject.GetComponent<AudioSource>() is AudioSource audio) line += $" volume {audio.volume:0.00} " + (audio.isPlaying ? "playing" : "stopped");
        if (gameObject.GetComponent<Player>()) line += $" at {gameObject.transform.position} facing {gameObject.transform.forward}";
        Console.WriteLine(line);
        foreach (Transform child in gameObject.transform) Show(child.gameObject, indent + "  ");
    }
}
