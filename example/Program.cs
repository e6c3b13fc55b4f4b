// Plays the engine's part: loads scene 0 of the build list, then runs frames and passes on keys and
// clicks typed one command a line. See README.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene only records index 0. This first frame builds and wakes the scene at its end,
        // and the second gives the new behaviours Start and their first Update before any command
        // is read.
        Host.Frame();
        Host.Frame();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # run nothing and print nothing.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            string error = Run(words);
            // Each command prints either its error text or, on success, the status line.
            Console.WriteLine(error ?? Status());
        }
    }

    static string Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        KeyCode key = KeyCode.None;
        // The three key commands need a KeyCode name as second word, matched with case. A missing
        // word gives null, which TryParse rejects, so the reply is "unknown key: ".
        if (words[0] is "press" or "release" or "tap" && !Enum.TryParse(arg, out key))
        {
            return "unknown key: " + arg;
        }
        switch (words[0])
        {
            case "press":
                Host.Press(key);
                Host.Frame();
                return null;
            case "release":
                Host.Release(key);
                Host.Frame();
                return null;
            case "tap":
                Host.Press(key);
                Host.Frame();
                Host.Release(key);
                Host.Frame();
                return null;
            case "wait":
                // wait with no count runs one frame; wait 10 runs ten unless Quit comes first.
                for (int i = int.Parse(arg ?? "1"); i > 0 && !Application.quitRequested; i--)
                {
                    Host.Frame();
                }
                return null;
            case "click":
                // Words after the method name become float arguments, boxed so Click can pass them
                // on: click M 0.5 looks for an M taking one parameter.
                return Click(arg, words.Skip(2).Select(float.Parse).Cast<object>().ToArray());
            default:
                return "commands: press KEY, release KEY, tap KEY, wait N, click METHOD [VALUE]";
        }
    }

    /// <summary>As a button's OnClick: the public method on the first active component of the scene that has it.</summary>
    public static string Click(string method, params object[] args)
    {
        // Objects kept across scenes are passed over, and a method only matches if its parameter
        // count equals the number of arguments.
        foreach (MonoBehaviour target in Host.Find<MonoBehaviour>(false))
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m != null && m.GetParameters().Length == args.Length)
            {
                try
                {
                    m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    // An exception from the called method is printed, and the frame still runs.
                    Console.Error.WriteLine(e.InnerException);
                }
                Host.Frame();
                return null;
            }
        }
        return "no button for " + method;
    }

    public static string Status()
    {
        GameObject player = LevelController.instance ? LevelController.instance.m_player : null;
        // Texts of all TextMeshProUGUI and then all Text components on active objects, empty ones
        // dropped, joined with " | ".
        string texts = string.Join(" | ", Host.Find<TextMeshProUGUI>().Select(t => t.text).Concat(Host.Find<Text>().Select(t => t.text))
            .Where(t => t.Length > 0));
        return $"scene {SceneManager.GetActiveScene().buildIndex} time {Time.time:0.00} GameOver {GameController.instance.GameOver}"
            + (player ? " player " + player.transform.position : "") + (texts.Length > 0 ? " texts: " + texts : "");
    }
}
