using System.IO;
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
