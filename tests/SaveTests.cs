/*
 * Checks that the JSON save file is read into GameController when the menu loads and rewritten on
 * New Game.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveFileIsReadOnWakeAndWrittenOnNewGame()
    {
        Play.Menu("{\"level\":4,\"highestScore\":12.5,\"endless\":true}");
        Assert.Equal(4, GameController.instance.currentLevel);
        Assert.Equal(12.5f, GameController.instance.currentHighScore);
        Assert.True(GameController.instance.victory);
        // A saved endless value of true sets victory and shows the ENDLESS button once.
        Assert.Single(Host.Find<TMPro.TextMeshProUGUI>(), t => t.text == "ENDLESS");
        Program.Click("NewGame");
        // New Game resets the level to 1 but keeps the high score and the endless value.
        Assert.Equal("{\"level\":1,\"highestScore\":12.5,\"endless\":true}", File.ReadAllText(Play.SavePath));
    }

    [Fact]
    public void MalformedSaveFileIsNoSave()
    {
        Play.Menu("{\"level\":4,");
        // Truncated JSON leaves the defaults: level 1 and no victory.
        Assert.Equal(1, GameController.instance.currentLevel);
        Assert.False(GameController.instance.victory);
    }
}
