using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example from a clean state: statics are shared across tests.
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.values.Clear();
        Time.timeScale = 1;
        PluginsInitialization.isPluginInitialized = PluginsInitialization.isRewarded = PluginsInitialization.isConsent = false;
        ConsoliAds.Instance = new ConsoliAds();
        Console.SetOut(output);
        Program.Start();
    }

    protected string Out => output.ToString();
    protected int Count(string line) => Out.Split(line).Length - 1;

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    // The menu's choice after the consent screen's Ok (or straight from the consent screen,
    // where the ad SDK never starts), up to the objective panel.
    protected static void Play(int vehicle, int level, bool consent = true)
    {
        if (consent)
        {
            Run("call UserConsent Ok", "wait 5");
        }
        Run("play " + vehicle + " " + level, "wait 0.1");
    }

    protected static void Finish() => Run("enter CheckPoint1", "enter CheckPoint2", "enter CheckPoint3", "enter CheckPoint4");

    protected static GameObject Object(string name) => Engine.objects.First(o => o.name == name);
    protected static string TextOf(string name) => Object(name).GetComponent<Text>().text;
    protected static GameManager Manager => Object("GameManager").GetComponent<GameManager>();
    protected static string Panel => Manager.UiPanels.Single(p => p.activeSelf).name;
    protected static string Scene => Engine.scenes[Engine.loaded].name;
}
