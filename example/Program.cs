// Plays the engine's part for the game's scripts: builds each scene's objects and wires the
// scripts' fields as the editor would, turns typed commands into button presses, triggers and
// collisions, and runs the frames through the Unity stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Every object the scene builds, so Print can report each one whose shown state has changed.
    /// </summary>
    static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<Text> texts = new List<Text>();
    /// <summary>
    /// Do looks up a typed command among these scripts, in the order they were added.
    /// </summary>
    static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    public static MainMenu menu;
    public static LevelSelection levels;
    public static playerController player;
    public static playerController[] rivals;
    /// <summary>
    /// Shown state of each object at build time; Print lists only objects that differ from it.
    /// </summary>
    static Dictionary<GameObject, bool> start;
    /// <summary>
    /// Index of the rival that the next "rival" command finishes; it wraps, so rival1, rival2,
    /// rival1 and so on.
    /// </summary>
    static int nextRival;
    /// <summary>
    /// Keys that Print reports, each only once it has been set; Range(2, 9) adds LevelLock2 through
    /// LevelLock10.
    /// </summary>
    static readonly string[] keys = ("HighScore sysVolume volPause position TimeMode CareerMode FreeMode Level Target " +
        "Reward Reward2 Env position1 position2 position3 coins index pick").Split(' ')
        .Concat(Enumerable.Range(2, 9).Select(n => "LevelLock" + n)).ToArray();

    /// <summary>
    /// Builds the named scene; the engine calls it when the scene loads.
    /// </summary>
    public static void Build(string scene)
    {
        // A load builds a new set of objects, so nothing from the last scene may stay here for
        // Print or Do.
        objects.Clear();
        texts.Clear();
        scripts.Clear();
        nextRival = 0;
        if (scene == "MainMenu")
        {
            var o = Make("MainMenu");
            o.AddComponent<AudioSource>();
            menu = Script<MainMenu>(o);
            menu.volume = Make("volume");
            // Made first, so it is child 0 of volume, which is where the tests look for it.
            Make("muted", false, menu.volume);
            menu.loadingPanel = Make("loadingPanel", false);
            menu.splash = Make("splash");
            menu.slide = Make("slide").AddComponent<Slider>();
            ConsoliAds.Instance.moreFunURL = "https://example.com/more-games";
            ConsoliAds.Instance.rateUsURL = "https://example.com/rate-us";
        }
        else if (scene == "VehicleSelection")
        {
            levels = Script<LevelSelection>(Make("LevelSelection"));
            levels.unlockPanel = Make("unlockPanel", false);
            levels.LevelPanel = Make("LevelPanel", false);
            levels.envPanel = Make("envPanel", false);
            levels.loading = Make("loading", false);
            levels.highScore = Label("highScore");
            levels.totalMoney = Label("totalMoney");
            levels.CoinsShow = Label("CoinsShow");
            levels.CoinsTotal = Label("CoinsTotal");
            levels.NoCoins = 100;
            levels.Levels = new GameObject[10];
            for (int n = 0; n < 10; n++)
            {
                levels.Levels[n] = Make("Level" + (n + 1), false);
                // Child 0 is the label and child 1 is the lock; the tests read a level's lock as
                // GetChild(1).
                Make("label", true, levels.Levels[n]);
                Make("lock", true, levels.Levels[n]);
            }
        }
        else if (scene == "GamePlay")
        {
            player = Car("car", "Player");
            player.levelComplete = Make("levelComplete", false);
            player.positionPanel = Make("positionPanel", false);
            player.rewardPanel = Make("rewardPanel", false);
            player.wrong = Make("wrong", false);
            player.barrier = new[] { Make("barrier1"), Make("barrier2") };
            player.wordImage = Enumerable.Range(1, 5).Select(n => Make("wordImage" + n, false)).ToArray();
            player.words = new GameObject[5];
            for (int n = 0; n < 5; n++)
            {
                player.words[n] = Make("word" + (n + 1));
                // Nine children named 0 to 8; only child 0 starts shown, so letters 1 to 8 start
                // hidden.
                for (int letter = 0; letter <= 8; letter++)
                    Make("" + letter, letter == 0, player.words[n]);
            }
            player.pos = Label("pos");
            player.rewardText = Label("rewardText");
            player.reward2Text = Label("reward2Text");
            player.posReward = Label("posReward");
            player.sm = Script<ScoreManager>(Make("ScoreManager"));
            rivals = new[] { Car("rival1", "opponent"), Car("rival2", "opponent") };
        }
        // Taken once every object exists, so the first Print after a build lists no changes.
        start = objects.ToDictionary(o => o, o => o.activeSelf);
    }

    static GameObject Make(string name, bool active = true, GameObject parent = null)
    {
        // A child's name carries its parent's name, so Print can tell Level3/lock from
        // Level4/lock.
        var o = new GameObject(parent == null ? name : parent.name + "/" + name);
        o.SetActive(active);
        o.transform.SetParent(parent?.transform);
        objects.Add(o);
        return o;
    }

    static T Script<T>(GameObject o) where T : MonoBehaviour, new()
    {
        var script = o.AddComponent<T>();
        scripts.Add(script);
        return script;
    }

    static Text Label(string name)
    {
        var text = Make(name).AddComponent<Text>();
        texts.Add(text);
        return text;
    }

    static playerController Car(string name, string tag)
    {
        var o = Make(name);
        o.tag = tag;
        return Script<playerController>(o);
    }

    // A trigger or collider that the car meets on the track.
    static GameObject Thing(string tag) => new GameObject(tag) { tag = tag };

    public static void Do(string command, string arg)
    {
        // Invariant culture, so "0.5" parses the same in any locale.
        if (command == "wait")
            Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
        else if (command == "trigger")
            player.gameObject.SendMessage("OnTriggerEnter", Thing(arg).AddComponent<Collider>());
        else if (command == "rival")
            rivals[nextRival++ % rivals.Length].gameObject.SendMessage("OnTriggerEnter", Thing("finish").AddComponent<Collider>());
        else if (command == "collide")
            player.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Thing(arg) });
        else if (command == "load")
            SceneManager.LoadScene(arg);
        else
        {
            var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            // DeclaredOnly leaves out members the script only inherits, such as Invoke. First
            // throws when no script has the method, and Main prints that.
            var script = scripts.First(s => s.GetType().GetMethod(command, flags) != null);
            var method = script.GetType().GetMethod(command, flags);
            // A method that takes an argument gets it as an int; a missing argument reaches
            // int.Parse as null and throws.
            method.Invoke(script, method.GetParameters().Length == 0 ? null : new object[] { int.Parse(arg) });
        }
    }

    public static void Print()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var o in objects.Where(o => o.activeSelf != start[o]))
            Console.WriteLine("  " + o.name + (o.activeSelf ? " shown" : " hidden"));
        foreach (var text in texts)
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        Console.WriteLine("  timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
        // Every key is read with GetInt, so each shows as an int.
        Console.WriteLine("  " + string.Join(" ", keys.Where(PlayerPrefs.HasKey).Select(k => k + "=" + PlayerPrefs.GetInt(k))));
    }
}

public static class Program
{
    public static void Main()
    {
        // Must be set before the first load, because the frame's flush calls it to build the
        // scene.
        Engine.sceneLoader = Scenes.Build;
        SceneManager.LoadScene("MainMenu");
        // One frame makes the pending load take effect and runs each script's Start before the
        // first print.
        Engine.Run(0);
        Scenes.Print();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Scenes.Do(words[0], words.ElementAtOrDefault(1));
            }
            catch (Exception e)
            {
                // Method.Invoke wraps a thrown error; the base exception carries the script's own
                // message.
                Console.WriteLine("can't do that: " + e.GetBaseException().Message);
            }
            // One frame after each command lets a requested load and any new Start run before the
            // print.
            Engine.Run(0);
            Scenes.Print();
        }
    }
}
