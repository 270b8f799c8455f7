// The start: registers the two scenes, loads the main menu and plays frames from typed input, one
// command a line, printing a status line after each (README lists the commands).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // "--seed" followed by an integer seeds UnityEngine.Random, so the same seed and the same
        // typed commands replay the same run. This parse is outside the loop's catch, so a seed
        // that is not an integer throws here.
        int seedAt = Array.IndexOf(args, "--seed");
        if (seedAt >= 0 && seedAt + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[seedAt + 1]));
        Scenes.Register();
        // Scene 0 is the one Scenes.Register ties to BuildMenu. The status printed next shows
        // t=0.00 because no frame has run yet.
        SceneManager.LoadScene(0);
        Console.WriteLine(Status());
        string line;
        // HasQuit is checked first, so no further line is read once a script has quit. A null from
        // ReadLine (end of input) also ends the run.
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, so a blank line is skipped without a status
            // line.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Only errors in the typed command are caught. A missing word gives
            // IndexOutOfRangeException, a bad number FormatException, and an unknown command, key
            // name or method ArgumentException; each prints "? " and the line, and the status
            // still follows.
            try { Play(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line);
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Play(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Engine.Run turns the seconds into whole frames, so "wait 1" runs 50 frames of
                // 0.02 s, or fewer if a script quits.
                Engine.Run(Number(words[1]));
                break;
            case "key":
                // Exactly one frame runs, so Update sees the key. Hold and mouse run no frame and
                // only take effect at the next frame-running command.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                Engine.Step();
                break;
            case "hold":
                Input.SetAxis(words[1], Number(words[2]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                break;
            case "press":
            case "release":
                // The button state comes from the command word itself, and each of press and
                // release costs one frame.
                Input.SetMouseButton(words[0] == "press");
                Engine.Step();
                break;
            case "click":
                // Picks the first active object, in creation order, whose script from
                // GetComponent<MonoBehaviour> has a public parameterless instance method of that
                // name. The method is then called at once by reflection, with no frame run.
                MonoBehaviour button = Engine.Objects.Where(o => o.activeInHierarchy)
                    .Select(o => o.GetComponent<MonoBehaviour>())
                    .FirstOrDefault(b => b != null && b.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) != null);
                if (button == null) throw new ArgumentException(words[1]);
                button.GetType().GetMethod(words[1], Type.EmptyTypes).Invoke(button, null);
                break;
            case "look":
                Look();
                break;
            default:
                throw new ArgumentException(words[0]);
        }
    }

    private static Camera View() => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

    /// <summary>The scripted objects in the camera's view; minimap tiles are only counted.</summary>
    private static void Look()
    {
        Camera camera = View();
        if (camera == null) return;
        Vector3 centre = camera.transform.position;
        // orthographicSize is the view's half height, and the half width follows the pixel aspect;
        // with the Camera defaults that is 8 × 1600 / 900 ≈ 14.2 units.
        float halfHeight = camera.orthographicSize, halfWidth = halfHeight * camera.pixelWidth / camera.pixelHeight;
        int tiles = 0, shown = 0;
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy).ToList())
        {
            Vector3 p = o.transform.position;
            if (Math.Abs(p.x - centre.x) > halfWidth || Math.Abs(p.y - centre.y) > halfHeight) continue;
            MiniMap tile = o.GetComponent<MiniMap>();
            if (tile != null)
            {
                tiles++;
                // A tile counts as shown once its sprite alpha is above 0.
                if (o.GetComponent<SpriteRenderer>().color.a > 0) shown++;
                continue;
            }
            MonoBehaviour script = o.GetComponent<MonoBehaviour>();
            // Pool holders are skipped along with objects that have no script.
            if (script == null || script is ObjecPool) continue;
            Animator animator = o.GetComponent<Animator>();
            string state = animator != null && animator.state != "" ? " " + animator.state : "";
            Console.WriteLine($"  {o.name} {script.GetType().Name} at {p.x:0.0},{p.y:0.0}{state}");
        }
        Console.WriteLine($"  minimap tiles in view: {tiles}, shown: {shown}");
    }

    private static string Status()
    {
        GameObject hero = Engine.Objects.FirstOrDefault(o => o.tag == "Hero");
        // The hero shows "-" when no object is tagged Hero, and "gone" when it exists but is
        // inactive.
        string at = hero == null ? "-" : hero.activeInHierarchy ? hero.transform.position.ToString() : "gone";
        HeartUI hearts = Engine.Objects.Select(o => o.GetComponent<HeartUI>()).FirstOrDefault(h => h != null);
        string shown = hearts == null ? "-" : hearts.HeartGrop.Count(h => h.activeSelf).ToString();
        Text coins = Engine.Objects.Select(o => o.GetComponent<Text>()).FirstOrDefault(t => t != null);
        // The checks run in order, so an active load screen hides a death or pause panel.
        string menu = Engine.Objects.Any(o => o.name == "LoadScreen" && o.activeInHierarchy) ? "loading"
            : Engine.Objects.Any(o => o.name == "DeathPanel" && o.activeInHierarchy) ? "death"
            : Engine.Objects.Any(o => o.name == "PausePanel" && o.activeInHierarchy) ? "pause"
            : Engine.ActiveScene == 0 ? "main menu" : "none";
        // t is frames times 0.02 s and ignores Time.timeScale, so frame 50 prints t=1.00 even if
        // time was scaled.
        return $"t={Engine.Frame * Engine.FrameTime:0.00} scene={Engine.ActiveScene} hero={at} hearts={shown} coins={coins?.text ?? "-"} menu={menu}";
    }
}
