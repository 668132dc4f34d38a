// The host's part, as Unity's player would do it: it loads the scene named on the command line
// (WorldScene by default), plays the keys typed on standard input a line at a time, and after each
// line prints the time, the scene, Nigel's place and the matches, then what a player would have
// noticed since the line before.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static partial class Program
{
    static void Main(string[] args)
    {
        // The invariant culture makes a time typed as "0.5" parse as half a second, and makes the
        // snapshot's floats print with a point, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // These are the scene names the host knows, and their order is the order of the build
        // list; each name is handed to Build in Scenes.cs when that scene is made.
        SceneManager.buildScenes = new[] { "Title", "WorldScene", "Scene1", "Kapiti", "Mana1", "Mana2", "Ending1", "Ending2", "Ending3" };
        SceneManager.buildScene = Build;
        Screen.resolutions = new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
        // The second resolution is current, so the snapshot's resolution starts as "1920x1080".
        Screen.currentResolution = Screen.resolutions[1];
        Screen.fullScreen = true;

        // The first argument, if any, chooses the scene; with no arguments WorldScene loads.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "WorldScene");
        // Engine.Frame applies the pending load first, then runs Awake and Start of the new
        // objects, so the baseline below already sees the scene set up.
        Engine.Frame();
        // This is the baseline that the first input line's changes are measured against.
        var seen = Snapshot();
        Status();
        string line;
        // Reading stops at the end of input or once a quit has been requested, whichever comes
        // first.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // The scene name is kept from before the line, so that a load caused by the line can
            // be told apart.
            string scene = SceneManager.GetActiveScene().name;
            Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Status();
            var now = Snapshot();
            // After a load, the baseline becomes the new snapshot, so only the loaded and shown
            // lines print, not every key of the new scene one by one.
            if (SceneManager.GetActiveScene().name != scene)
            {
                Console.WriteLine("  loaded: " + SceneManager.GetActiveScene().name);
                Console.WriteLine("  shown: " + string.Join(", ", now.Where(p => p.Value == "shown").Select(p => p.Key)));
                seen = now;
            }
            // Only keys present now are walked, so a key that has vanished since the line before
            // is never reported.
            foreach (var (key, value) in now)
            {
                // A key that is new since the baseline leaves old as null.
                seen.TryGetValue(key, out var old);
                if (key.StartsWith("sound "))
                {
                    // Sounds are reported by a rise in play count, so a source heard again still
                    // prints. For example, a count going from 2 to 3 on "sound Nigel" prints
                    // "sound: Nigel"; a new source counts from 0, and Substring(6) drops "sound ".
                    if (int.Parse(value) > int.Parse(old ?? "0")) Console.WriteLine("  sound: " + key.Substring(6));
                }
                else if (value != old && !(old == null && value == "hidden"))
                {
                    Console.WriteLine($"  {key}: {value}");
                }
            }
            seen = now;
        }
        if (Application.quitRequested) Console.WriteLine("  the game quit");
    }

    /// <summary>Holds the named keys for the line's time, or one frame where none is given.</summary>
    static void Play(string[] words)
    {
        // A line such as "call Type.Method value" acts like a UI control, then runs a single
        // frame.
        if (words.Length >= 2 && words[0] == "call")
        {
            Call(words[1], words.Length > 2 ? words[2] : null);
            Engine.Frame();
            return;
        }
        // With no number on the line, Math.Max below turns 0 into one Step, that is one frame.
        float seconds = 0;
        foreach (var word in words)
        {
            // Directions add up: "left right" leaves the axis at 0, while "right right" gives 2.
            if (word == "right") Input.horizontal += 1;
            else if (word == "left") Input.horizontal -= 1;
            else if (word == "up") Input.vertical += 1;
            else if (word == "down") Input.vertical -= 1;
            else if (word == "jump") Input.jump = true;
            else if (float.TryParse(word, out var s)) seconds = s;
            else if (word != "wait" && Enum.TryParse<KeyCode>(word, true, out var key)) Input.PressKey(key);
            else if (word != "wait") Console.WriteLine("  unknown key: " + word);
        }
        // For example, "right 1.5" holds right for 75 frames of 0.02 s each.
        Engine.Run(Math.Max(seconds, Engine.Step));
        // The axes and jump are released afterwards, so each line starts with nothing held.
        Input.horizontal = Input.vertical = 0;
        Input.jump = false;
    }

    /// <summary>What a UI button, slider, toggle or dropdown does: calls a public method with the value.</summary>
    static void Call(string target, string value)
    {
        var name = target.Split('.');
        // This finds the first component, in Engine.objects order, whose class name matches the
        // first part, and inactive objects are searched too.
        var component = Engine.objects.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == name[0]);
        var method = component?.GetType().GetMethod(name[1]);
        if (method == null)
        {
            Console.WriteLine("  nothing here answers " + target);
            return;
        }
        // Every parameter is converted from the same single value string, so a float parameter
        // gets "0.5" as 0.5. A method with no parameters gets an empty array, and the value is
        // ignored.
        method.Invoke(component, method.GetParameters().Select(p => Convert.ChangeType(value, p.ParameterType)).ToArray());
    }

    static void Status()
    {
        // Find skips inactive objects, so an inactive Nigel prints as none.
        var nigel = GameObject.Find("Nigel");
        string place = nigel == null ? "none" : $"({nigel.transform.position.x:F2}, {nigel.transform.position.y:F2})";
        Console.WriteLine($"t={Time.time:F2} scene={SceneManager.GetActiveScene().name} nigel={place} matches={GameControl.matchAmount}");
    }

    static string At(Transform t) => $"({t.position.x:F1}, {t.position.y:F1})";

    /// <summary>
    /// This builds the full hierarchy path, for example "Kaka/Bubble", so that child objects with
    /// the same name stay apart.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>What a player sees and hears, by name.</summary>
    static Dictionary<string, string> Snapshot()
    {
        // The screen, time and quality settings come first; the objects' keys follow.
        var seen = new Dictionary<string, string>
        {
            ["cursor"] = Cursor.visible ? "shown" : "hidden",
            ["time scale"] = Time.timeScale.ToString(),
            ["quality"] = QualitySettings.GetQualityLevel().ToString(),
            ["resolution"] = $"{Screen.currentResolution.width}x{Screen.currentResolution.height}",
            ["full screen"] = Screen.fullScreen.ToString(),
        };
        // Inactive objects are included here, so hiding an object shows up as "hidden" rather than
        // as a missing key.
        foreach (var go in Engine.objects)
        {
            string path = PathOf(go.transform);
            seen[path] = go.activeInHierarchy ? "shown" : "hidden";
            foreach (var component in go.components)
            {
                switch (component)
                {
                    case AudioSource audio:
                        seen["sound " + path] = audio.playCount.ToString();
                        seen[path + " muted"] = audio.mute.ToString();
                        break;
                    // This case covers AiMovement and its subclasses, such as AiFollowMovement,
                    // plus the birds. The facing comes from the sign of the x scale, the same test
                    // AiMovement walks by.
                    case MonoBehaviour moving when moving is AiMovement || moving is RandomBirdFlights:
                        seen[path + " at"] = At(moving.transform) + $" facing {(moving.transform.localScale.x < 0 ? "left" : "right")}";
                        break;
                    case Parallax parallax:
                        // Layers are keyed by name alone, not by path.
                        foreach (var layer in parallax.backgrounds) seen[layer.name + " at"] = At(layer);
                        break;
                    case Camera camera:
                        seen["sky"] = camera.backgroundColor.ToString();
                        seen[path + " at"] = At(camera.transform);
                        break;
                    case Image image:
                        // Two decimals are enough for a fade's alpha steps to show in the output.
                        seen[path + " alpha"] = image.color.a.ToString("F2");
                        break;
                    case SpriteRenderer sprite:
                        seen[path + " sprite"] = sprite.sprite?.name;
                        break;
                    case Animator animator:
                        foreach (var p in animator.parameters) seen[path + " " + p.Key] = p.Value.ToString();
                        break;
                    case PauseMenuManager menu:
                        foreach (var p in menu.master.exposed) seen["mixer " + p.Key] = p.Value.ToString();
                        break;
                    case PostProcessingController post:
                        seen["vignette"] = post.postProfile.vignette.settings.color.ToString();
                        var curve = post.postProfile.colorGrading.settings.curves.hueVShue.curve;
                        // The curve is named by looking it up in curveNames, which Island fills
                        // with its three curves.
                        seen["colour grading"] = curve == null ? null : curveNames[curve];
                        break;
                }
            }
        }
        return seen;
    }
}
