/*
 * Drives the main menu and the pause menu by clicking buttons through Program.Click, and checks
 * the active scene, the save file, the time scale and the mixer volume. Play.Menu writes the given
 * save text before scene 0 loads, so Continue and Endless read it. Scene reads the active build
 * index.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void NewGameFadesToSceneOneAndASecondClickDoesNothing()
    {
        Play.Menu("{\"level\":4}");
        Program.Click("NewGame");
        // The fade image belongs to the GameController; 29 frames after the click it is about half
        // opaque.
        Image fade = GameController.instance.GetComponentInChildren<Image>();
        Play.Frames(29);
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        // Clicking a second time in the middle of the fade neither restarts it nor delays it:
        // scene 1 is active by frame 59, at full opacity.
        Program.Click("NewGame");
        Play.Frames(30);
        Assert.Equal(1, Scene);
        Assert.Equal(1, fade.color.a, 2);
        Play.Frames(65);
        Assert.InRange(fade.color.a, 0, 0.02f);
        // The fade clears within 65 frames, and then its parent object is hidden.
        Assert.False(fade.transform.parent.gameObject.activeSelf);
        // New Game overwrites the saved level with 1.
        Assert.Contains("\"level\":1,", File.ReadAllText(Play.SavePath));
    }

    [Fact]
    public void ContinueLoadsTheSavedLevel()
    {
        Play.Level(4);
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void VictoryUnlocksEndlessModeInTheLastScene()
    {
        Play.Level(6);
        // Two Space taps, 50 frames apart, move the conversation on until the Victory button
        // exists.
        for (int i = 0; i < 2; i++)
        {
            Play.Frames(50);
            Play.Tap(KeyCode.Space);
        }
        Program.Click("Victory");
        // Victory saves endless as true, returns to scene 0, and makes the ENDLESS label appear
        // exactly once.
        Assert.Contains("\"endless\":true", File.ReadAllText(Play.SavePath));
        Play.Frames(65);
        Assert.Equal(0, Scene);
        Assert.Single(Host.Find<TextMeshProUGUI>(), t => t.text == "ENDLESS");
        Program.Click("Endless");
        Play.Frames(65);
        Assert.Equal(7, Scene);
        // Endless loads scene 7, where the level controller is the endless subtype.
        Assert.IsType<EndlessLevelController>(LevelController.instance);
    }

    [Fact]
    public void ExitGameLogsAndQuits()
    {
        Play.Menu();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Program.Click("ExitGame");
        // Console.Out is restored before the asserts, so a failing assert does not leave later
        // output captured.
        Console.SetOut(console);
        Assert.Equal("EXIT GAME!", log.ToString().Trim());
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ChangeBackgroundSwitchesTheMenuImage()
    {
        Play.Menu();
        Image image = Host.Find<MainMenu>()[0].GetComponent<Image>();
        Sprite first = image.sprite;
        Program.Click("ChangeBackground");
        Assert.Equal("background2", image.sprite.name);
        Program.Click("ChangeBackground");
        // ChangeBackground toggles between two sprites, and calling it directly on Background has
        // the same effect.
        Assert.Same(first, image.sprite);
        Host.Find<Background>()[0].ChangeBackground();
        Assert.Equal("background2", image.sprite.name);
    }

    [Fact]
    public void PauseStopsTimeSetsVolumeAndReturnsToTheMenu()
    {
        Play.Level(2);
        Play.Tap(KeyCode.P);
        float time = Time.time;
        Play.Frames(10);
        // Time.time stays the same over 10 frames, which shows that P set the time scale to 0.
        Assert.Equal(time, Time.time);
        Assert.True(Host.Find<MenuScript>()[0].pauseMenu.activeSelf);
        Program.Click("SetVolume", -20f);
        Host.Find<MenuScript>()[0].audioMixer.GetFloat("MasterAudio", out float volume);
        // SetVolume writes its argument to the mixer's MasterAudio parameter.
        Assert.Equal(-20, volume);
        Program.Click("ResumeButton");
        Assert.Equal(1, Time.timeScale);
        Play.Tap(KeyCode.Escape);
        // Resume sets the time scale back to 1 and Escape pauses again; the Main Menu button then
        // loads scene 0 with the time scale at 1.
        Assert.Equal(0, Time.timeScale);
        Program.Click("MainMenu");
        Play.Frames(65);
        Assert.Equal(0, Scene);
        Assert.Equal(1, Time.timeScale);
    }
}
