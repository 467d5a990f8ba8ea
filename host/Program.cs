// The host: starts the game at the main menu on the stand-in engine and reads typed commands, one a
// line, in place of touches and keys, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Runs commands until the input ends or Application.Quit sets the quitting flag; the flag is
    /// checked before each read, so lines after a quit stay unread.
    /// </summary>
    public static void Main(string[] args)
    {
        // Any argument exactly equal to "amazon" selects the Amazon store build.
        Start(args.Contains("amazon"));
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null) Exec(line);
    }

    /// <summary>Builds the MainMenu scene, the Amazon store build when asked, and runs its first frame.</summary>
    public static void Start(bool amazon)
    {
        Scenes.Amazon = amazon;
        // The order fixes the build indices, MainMenu 0 and GamePlay 1, which
        // Application.LoadLevel and the status command use.
        Loop.Scenes = new (string, Action)[] { ("MainMenu", Scenes.MainMenu), ("GamePlay", Scenes.GamePlay) };
        Loop.Boot("MainMenu");
        // Boot has already run Awake for the built scene, so this first frame runs Start and one
        // round of updates before any command is read.
        Loop.Frame();
    }

    /// <summary>A scene object by name, an active one before an inactive one.</summary>
    public static GameObject Find(string name) => GameObject.Find(name) ?? Loop.Objects.Find(o => o.name == name);

    /// <summary>
    /// Converts a send argument to the first type it parses as: "3" gives int 3, "2.5" a float, and
    /// anything else stays a string.
    /// </summary>
    static object Arg(string word) =>
        int.TryParse(word, out var i) ? i : float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : (object)word;

    /// <summary>Carries out one command; each but show, prefs, status and wait then runs one frame.</summary>
    public static void Exec(string line)
    {
        // Repeated spaces are dropped, and a blank line does nothing.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // A missing or malformed number throws an IndexOutOfRange or Format exception, which the
        // catch below reports.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        GameObject go = null;
        if (new[] { "click", "press", "release", "slide", "send", "trigger", "untrigger", "move", "show" }.Contains(w[0]) && (go = Find(w[1])) == null)
        {
            Console.WriteLine("No object named " + w[1]);
            return;
        }
        try
        {
            switch (w[0])
            {
                case "click":
                    // Each kind of button on the object is clicked in turn, and any kind it lacks
                    // is skipped.
                    go.GetComponent<Button>()?.Click();
                    go.GetComponent<Toggle>()?.Click();
                    go.GetComponent<tk2dButton>()?.Click();
                    break;
                case "press": go.GetComponent<tk2dButton>().Press(); break;
                case "release": go.GetComponent<tk2dButton>().Release(); break;
                case "slide": go.GetComponent<Slider>().value = F(2); break;
                case "send": go.SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null); break;
                // The key and button sets are cleared at the end of each frame, so these hold only
                // for the one frame run below; axis values stay until set again.
                case "key": Input.keys.Add(Enum.Parse<KeyCode>(w[1])); break;
                case "button": Input.buttonsDown.Add(w[1]); break;
                case "axis": Input.axes[w[1]] = F(2); break;
                case "tilt": Input.acceleration = new Vector3(F(1), F(2), F(3)); break;
                case "steer": Loop.Components.OfType<SteeringWheel>().ToList().ForEach(s => s.turn = F(1)); break;
                case "trigger":
                case "untrigger":
                    // An unknown second name gives a NullReferenceException, reported below; the
                    // trigger message goes straight to each script on the object with the other
                    // object's collider.
                    var other = Find(w[2]).GetComponent<Collider>();
                    foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                        Loop.Call(c, w[0] == "trigger" ? "OnTriggerEnter" : "OnTriggerExit", other);
                    break;
                case "move": go.transform.position = new Vector3(F(2), F(3), F(4)); break;
                case "load":
                    if (!Loop.Scenes.Any(s => s.name == w[1])) { Console.WriteLine("No scene named " + w[1]); return; }
                    // This only queues the load; the frame run below builds the new scene at its
                    // end.
                    Application.LoadLevel(w[1]);
                    break;
                case "wait":
                    // Seconds become frames of Loop.Step: wait 1 runs 50 frames, and wait 0.005
                    // rounds to 0 and runs none.
                    for (int i = (int)Math.Round(F(1) / Loop.Step); i > 0 && !Application.quitting; i--) Loop.Frame();
                    return;
                case "show": Show(go); return;
                case "prefs":
                    foreach (var k in PlayerPrefs.keys) Console.WriteLine(k.Key + " = " + k.Value);
                    return;
                case "status":
                    Console.WriteLine($"scene={Loop.Scenes[Loop.LoadedLevel].name} time={Loop.Now:0.00} timeScale={Time.timeScale} audioPaused={AudioListener.pause}");
                    return;
                default:
                    Console.WriteLine("Unknown command " + w[0]);
                    return;
            }
        }
        catch (Exception e) when (e is NullReferenceException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("Cannot do \"" + line + "\": " + e.Message);
            return;
        }
        // Each acting command is followed by one frame, so its effects, such as a queued scene
        // load or a Start call, have happened before the next command is read.
        Loop.Frame();
    }

    static void Show(GameObject go)
    {
        Console.WriteLine($"{go.name} active={go.activeSelf} position={go.transform.position} rotation={go.transform.eulerAngles} layer={go.layer} tag={go.tag}");
        foreach (var c in go.components.Skip(1)) Console.WriteLine("  " + c);
        foreach (var t in go.transform.children)
            Console.WriteLine($"  child {t.name} active={t.gameObject.activeSelf} layer={t.gameObject.layer} " + string.Join("; ", t.gameObject.components.Skip(1)));
    }
}
