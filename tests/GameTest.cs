using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's program afresh, as a new process would, with its own
/// PlayerPrefs file, and drives it with the example's commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Restart();
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>A new run of the program: static game data back to its start values, splash open.</summary>
    protected static void Restart()
    {
        GlobalData.seen_shop_intro = false;
        GlobalData.level_to_load = "1";
        GlobalData.nextlevel = 1;
        GlobalData.quantita = new int[6];
        GlobalData.CREDITI = 0;
        UnityEngine.Random.InitState(0);
        Player.Boot();
        AudioSource.TakePlayed();
    }

    protected static string Do(params string[] commands) => string.Concat(commands.Select(Player.Execute));

    /// <summary>Opens a scene as a load from the game would, and runs its first frame.</summary>
    protected static void Open(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static string Scene => Engine.sceneName;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static T The<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static List<string> Sounds() => AudioSource.TakePlayed();
    protected static int Saved(string key) => PlayerPrefs.GetInt(key);
    protected static int Count(string name) => Engine.SceneObjects.Count(o => o.name == name && o.activeInHierarchy);

    protected static GameObject PlayerAt(float x, float z)
    {
        var player = Find("ThirdPersonController");
        player.transform.position = new Vector3(x, player.transform.position.y, z);
        return player;
    }
}
