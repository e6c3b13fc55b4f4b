using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, from a fresh save folder, and runs frames.</summary>
public static class Play
{
    static bool s_registered;

    public static string SavePath => Path.Combine(Application.persistentDataPath, "savefile.lol");

    /// <summary>The main menu, with the given save file (none when null).</summary>
    public static void Menu(string save = null)
    {
        if (!s_registered)
        {
            Scenes.Register();
            s_registered = true;
        }
        if (GameController.instance)
        {
            Object.Destroy(GameController.instance.gameObject);
        }
        Time.timeScale = 1;
        UnityEngine.Random.InitState(1);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (save != null)
        {
            File.WriteAllText(SavePath, save);
        }
        SceneManager.LoadScene(0);
        Frames(2);
    }

    /// <summary>A level reached by Continue (or Endless) from a save file, run up to its first frame.</summary>
    public static void Level(int level, bool endless = false)
    {
        Menu("{\"level\":" + level + ",\"highestScore\":0,\"endless\":" + (endless ? "true" : "false") + "}");
        Program.Click(endless ? "Endless" : "Continue");
        while (SceneManager.GetActiveScene().buildIndex == 0)
        {
            Host.Frame();
        }
        Host.Frame();
    }

    public static GameObject Player => LevelController.instance.m_player;

    /// <summary>The generated platforms, lowest first.</summary>
    public static Transform[] Platforms => Host.Find<Transform>().Where(t => t.parent && t.parent.gameObject.name == "Platforms").ToArray();

    /// <summary>The first active object of that name.</summary>
    public static GameObject Named(string name) => Host.Find<Transform>().Select(t => t.gameObject).First(g => g.name == name);

    /// <summary>Stands the player at x, y and runs frames until it is grounded.</summary>
    public static void Stand(float x, float y)
    {
        Player.transform.position = new Vector3(x, y, 0);
        Frames(20);
        Assert.True(Player.GetComponent<PlayerController>().Grounded());
    }

    /// <summary>Reads a private field, on the type or a base type.</summary>
    public static T Field<T>(object target, string name)
    {
        for (System.Type t = target.GetType(); ; t = t.BaseType)
        {
            System.Reflection.FieldInfo f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (f != null)
            {
                return (T)f.GetValue(target);
            }
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    public static void Tap(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
        Host.Frame();
    }
}
