using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes and commands as a player would.</summary>
static class Play
{
    /// <summary>A fresh start at that scene; from the splash, on to the main menu.</summary>
    public static void Start(string scene)
    {
        Commands.Start(scene);
        if (scene == "0") Until(() => Scene == 2);
    }
    public static void Do(params string[] commands) { foreach (var c in commands) Commands.Execute(c); }
    public static GameObject Get(string name) => Host.Find(name);
    public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    public static bool On(string name) => Host.Find(name) != null;
    public static bool Logged(string text) => Host.Lines.Any(l => l.Contains(text));
    public static int Scene => Host.ActiveScene.buildIndex;
    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    /// <summary>Runs frames until done holds, for at most the given game seconds.</summary>
    public static bool Until(System.Func<bool> done, float seconds = 30)
    {
        for (float t = 0; t < seconds && !done(); t += Host.FrameLength) Host.Frame();
        return done();
    }

    /// <summary>The gameplay scene at that level, entered from the splash as the game does.</summary>
    public static void Level(int n)
    {
        Start("0");
        GameConstants.selectedLevel = n;
        Do("load 4");
    }

    /// <summary>Waits out the intro and presses the objective dialogue's OK: wave 1 starts.</summary>
    public static void WaveOne(int n)
    {
        Level(n);
        Do("wait 2.1", "click OKButton OffThisObject");
    }

    /// <summary>Once the intro's own step has run, jumps the level's steps to just before the given one and runs it.</summary>
    public static void Step(int step)
    {
        Do("wait 2.1");
        ObjectivesManager.objectiveCounter = step - 1;
        ObjectivesManager.instance.UpdateObjectiveCounter();
    }
}
