// The start: a console program that plays the engine's part. It loads scene 0 of the build list,
// then reads one command a line from standard input until the input ends (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Commands run between frames, so only wait moves time on. A failing command prints its
    /// exception type and message, and the loop goes on to the next line.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public static void Start()
    {
        // Invariant culture makes the float and double parses below use a dot whatever the
        // machine's locale, and it does the same for numbers printed by string concatenation.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Registering only when the list is empty keeps a second Start from adding the four scenes
        // again.
        if (Engine.scenes.Count == 0)
        {
            Scenes.Register();
        }
        // LoadScene only marks scene 0 as pending. This Frame loads it at its end, so its scripts
        // get Awake and OnEnable now and Start on the next frame.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // An empty line gives no words, so FirstOrDefault is null and nothing happens. A missing
        // argument throws IndexOutOfRangeException, which Main prints.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "call":
                // An optional fourth word is passed as a string and is converted to the receiver's
                // parameter type.
                Active(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "click":
                Active(w[1]).GetComponent<Button>().onClick.Invoke();
                break;
            case "set":
                Active(w[1]).GetComponent<Slider>().value = float.Parse(w[2]);
                break;
            case "enter":
                GameObject trigger = Active(w[1]);
                if (trigger.GetComponent<Collider>() is Collider c && c.enabled && c.isTrigger)
                {
                    trigger.SendMessage("OnTriggerEnter", GameObject.FindWithTag("Player").GetComponent<Collider>());
                }
                break;
            case "tilt":
                Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0);
                break;
            case "wheel":
                Active("GameManager").GetComponent<GameManager>().allSteerings[ModeSelection.vehicleType].angle = float.Parse(w[1]);
                break;
            case "wait":
                // Frames of 0.02 run until the given seconds are reached. The 1e-6 keeps rounding
                // from dropping the last step, so wait 1 runs 50 frames and wait 0.01 runs none.
                for (double t = Engine.frameLength; t < double.Parse(w[1]) + 1e-6; t += Engine.frameLength)
                {
                    Engine.Frame();
                }
                break;
            case "gizmos":
                foreach (MonoBehaviour script in Engine.Scripts().Where(s => s.gameObject.activeInHierarchy))
                {
                    Engine.Send(script, "OnDrawGizmos");
                }
                break;
            case "play":
                ModeSelection.vehicleType = int.Parse(w[1]);
                LevelSelection.level_num = int.Parse(w[2]);
                // The load happens at the end of the next frame, and building Loading then asks
                // for scene 3, so wait 0.04 reaches Gameplay.
                SceneManager.LoadScene(2);
                break;
            case "watch":
                ConsoliAds.Instance.Watch();
                break;
            case "show":
                Console.WriteLine("scene " + Engine.loaded + " " + Engine.scenes[Engine.loaded].name + ", " + ConsoliAds.Instance + ", time scale " + Time.timeScale);
                // With a name, every object of that name, active or not, is printed with its
                // children; without one, every root object is printed.
                foreach (GameObject o in Engine.objects.Where(o => w.Length > 1 ? o.name == w[1] : o.transform.parent == null))
                {
                    Show(o, "");
                }
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.values)
                {
                    Console.WriteLine(pref.Key + " = " + pref.Value);
                }
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown command " + w[0]);
                break;
        }
    }

    static GameObject Active(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static void Show(GameObject o, string indent)
    {
        // Components whose ToString is empty are left out, such as a Transform at the origin with
        // no rotation and unit scale.
        string state = string.Join("; ", o.components.Select(c => c.ToString()).Where(c => c != ""));
        Console.WriteLine(indent + o.name + (o.activeSelf ? "" : " (inactive)") + (o.tag == "Untagged" ? "" : " [" + o.tag + "]") + (state == "" ? "" : ": " + state));
        for (int i = 0; i < o.transform.childCount; i++)
        {
            Show(o.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
