/*
 * Drives the game from the console. Main sends Host's log through a filter that folds runs of
 * identical lines into one line plus a count. It then starts the scene named by the arguments and
 * hands each input line to Commands.Execute until quit, end of input or Host.QuitRequested.
 * Execute parses one command, acts on live objects that Host finds by name, and then runs a frame
 * so the game reacts. Click reaches button methods by reflection, Hit routes damage by the
 * target's component, and Show prints the active hierarchy with UI and health state.
 */
using System;
using System.Globalization;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the game. It opens scene 0 (or the scene named on the command
/// line) and runs the typed commands, one a line, printing the game's log as it goes.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string last = null;
        int repeats = 0;
        // Prints the swallowed count and resets it. For example, the same log line sent three
        // times in a row prints once, then "  (and 2 more)" when a different line arrives or a
        // command ends.
        void Flush() { if (repeats > 0) Console.WriteLine($"  (and {repeats} more)"); repeats = 0; }
        Host.Output = text =>
        {
            if (text == last) { repeats++; return; }
            Flush();
            Console.WriteLine(last = text);
        };
        Commands.Start(args.Length > 0 ? string.Join(" ", args) : "0");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Flushing and forgetting last at each command boundary stops a line that repeats
            // across two commands from being folded into the earlier command's output.
            Flush();
            last = null;
            // With redirected input the command is echoed with a "> " prefix, so the transcript
            // shows which output each command caused; blank lines are not echoed.
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
            if (!Commands.Execute(line)) break;
            Flush();
        }
    }
}

public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>A fresh start of the game at the given scene, run to its first frame.</summary>
    public static void Start(string scene)
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(scene);
        Host.Run(2 * Host.FrameLength);
    }

    /// <summary>Runs one command; false at quit.</summary>
    public static bool Execute(string line)
    {
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            // A command with too few words throws IndexOutOfRangeException, and a bad number
            // throws FormatException. Both land in the catch below and are reported rather than
            // ending the program.
            switch (w[0])
            {
                case "quit": return false;
                case "wait": Host.Run(float.Parse(w[1], Inv)); return true;
                case "show": Show(); return true;
                case "load": Host.LoadScene(string.Join(" ", w.Skip(1))); break;
                case "key": Host.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
                case "touch": Host.Touch(); break;
                case "click": Click(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
                case "move": Find(w[1]).transform.position = new Vector3(float.Parse(w[2], Inv), float.Parse(w[3], Inv), float.Parse(w[4], Inv)); break;
                case "hit": Hit(Find(w[1]), float.Parse(w[2], Inv)); break;
                default: Console.WriteLine("Commands: click OBJECT METHOD [ARG], key KEYCODE, touch, wait SECONDS, move OBJECT X Y Z, hit OBJECT DAMAGE, show, load SCENE, quit"); return true;
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            // A button method that throws reaches here wrapped by MethodInfo.Invoke in a
            // TargetInvocationException, so the inner exception's message is printed when there is
            // one.
            Console.WriteLine("Cannot: " + (e.InnerException ?? e).Message);
            return true;
        }
        // Commands that fall out of the switch have changed the game, so one frame runs to let
        // scripts react, and a second one runs when the first Host.Frame call returns true.
        if (Host.Frame()) Host.Frame();
        return true;
    }

    static GameObject Find(string name) => Host.Find(name) ?? throw new ArgumentException($"no active object '{name}'");

    /// <summary>A UI button: calls that public method on the object's components, with the argument if it takes one.</summary>
    static void Click(GameObject go, string method, string arg)
    {
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            // A method qualifies when its required parameters fit what was given: none without an
            // argument, at most one with it. For example, an argument can match M(int) but never a
            // method that needs two values; the first fit in GetMethods order wins.
            var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1));
            if (m == null) continue;
            // The argument goes to the first parameter with quotes trimmed and is converted to
            // that parameter's type, so "7" becomes 7 for an int. Every other parameter gets
            // Type.Missing, which makes Invoke use its default value.
            var args = m.GetParameters().Select((p, i) => i == 0 && arg != null
                ? Convert.ChangeType(arg.Trim('"'), p.ParameterType, Inv) : Type.Missing).ToArray();
            m.Invoke(c, args);
            return;
        }
        throw new ArgumentException($"'{go.name}' has no button method {method}");
    }

    /// <summary>The player's weapon striking a character; in the city scene the damage number shows on the canvas.</summary>
    static void Hit(GameObject target, float damage)
    {
        var at = target.transform.position;
        // The first matching component decides how damage lands. A vCharacter gets a vDamage whose
        // sender is the Player's transform, or null without a Player. An FPSPlayer gets
        // ApplyDamage, and a NewEnemyController dies whatever the amount.
        if (target.GetComponent<vCharacter>() is vCharacter character)
            character.TakeDamage(new vDamage { damageValue = damage, hitPosition = at, sender = Host.Find("Player")?.transform });
        else if (target.GetComponent<FPSPlayer>() is FPSPlayer player) player.ApplyDamage(damage);
        else if (target.GetComponent<NewEnemyController>() is NewEnemyController dino) dino.Die();
        else throw new ArgumentException($"'{target.name}' cannot be hit");
        if (Level_Manager.instance) Level_Manager.instance.ShowDamageOnCanvas((int)damage, at);
    }

    static void Show()
    {
        Console.WriteLine($"Scene {Host.ActiveScene.buildIndex} \"{Host.ActiveScene.name}\", time scale {Time.timeScale}, time {Time.time:0.0}, "
            + $"quality {QualitySettings.GetQualityLevel()}, screen {Screen.width}x{Screen.height}, volume {AudioListener.volume}");
        foreach (var root in Host.Live().Where(g => g.transform.parent == null && g.activeInHierarchy)) Show(root, 1);
    }

    static void Show(GameObject go, int depth)
    {
        var parts = new[]
        {
            go.GetComponent<Text>() is Text t && t.enabled ? $"\"{t.text}\"" : null,
            go.GetComponent<Image>() is Image i ? $"[image {(i.enabled ? "on" + (i.sprite ? " " + i.sprite.name : "") : "off")}]" : null,
            go.GetComponent<RawImage>() is RawImage r ? $"[image {(r.enabled ? "on" : "off")}]" : null,
            go.GetComponent<Slider>() is Slider s ? $"[value {s.value:0.#}]" : null,
            go.GetComponent<vCharacter>() is vCharacter v ? $"[health {v.currentHealth:0.#}/{v.maxHealth:0.#}]" : null,
            go.GetComponent<FPSPlayer>() is FPSPlayer p ? $"[health {p.hitPoints:0.#}]" : null,
            go.GetComponent<UnityEngine.AI.NavMeshAgent>() ? $"[at {go.transform.position} facing {go.transform.forward}]" : null,
        };
        Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + string.Join(" ", parts.Where(x => x != null)));
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }
}
