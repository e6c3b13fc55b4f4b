/*
 * Checks the story scenes: story pages that advance on a key press, subtitles typed one character
 * at a time after a pause, a conversation with a minimum interval between steps, and instructions
 * that appear one by one.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// Pages collects every text beginning "Story page", so exactly one page should show at any
    /// time.
    /// </summary>
    static string[] Pages => Host.Find<TextMeshProUGUI>().Select(t => t.text).Where(t => t.StartsWith("Story page")).ToArray();

    [Fact]
    public void EachKeyShowsTheNextPageThenTheNextLevelLoads()
    {
        Play.Level(1);
        Play.Frames(60);
        Assert.Equal(new[] { "Story page 1 - press any key" }, Pages);
        Play.Tap(KeyCode.Space);
        Assert.Equal(new[] { "Story page 2 - press any key" }, Pages);
        Play.Tap(KeyCode.A);
        Play.Tap(KeyCode.A);
        // After the two last taps, scene 2 loads within 62 frames.
        Play.Frames(62);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SubtitlesTypeOneCharacterATenthOfASecondAfterTheirPause()
    {
        Play.Level(1);
        Scene1Subtitle subtitle = Host.Find<Scene1Subtitle>()[0];
        Play.Frames(25);
        Assert.Equal("", subtitle.textBox.text);
        Play.Frames(60);
        // Nothing is typed in the first 25 frames; 60 frames later, 9 to 11 characters show.
        Assert.InRange(subtitle.textBox.text.Length, 9, 11);
        Play.Frames(330);
        // The subtitle object is destroyed after 330 more frames, and scene 2 types its legacy
        // Text at the same pace.
        Assert.False(subtitle);
        Play.Level(2);
        Play.Frames(60);
        Assert.InRange(Host.Find<Text>()[0].text.Length, 9, 11);
    }

    [Fact]
    public void ConversationStepsOnKeysNoFasterThanItsInterval()
    {
        Play.Level(6);
        Scene1Subtitle[] lines = Host.Find<Scene1Subtitle>().ToArray();
        Play.Frames(10);
        Play.Tap(KeyCode.Space);
        // A tap only 10 frames in does not move the conversation on; a tap after 45 more frames
        // removes the first line.
        Assert.True(lines[0]);
        Play.Frames(45);
        Play.Tap(KeyCode.Space);
        Assert.False(lines[0]);
        Assert.StartsWith("I", lines[1].textBox.text);
        Play.Tap(KeyCode.Space);
        // Program.Click returns a message while the Victory button is missing and null once the
        // click goes through.
        Assert.Equal("no button for Victory", Program.Click("Victory"));
        Play.Frames(45);
        Play.Tap(KeyCode.Space);
        Assert.Null(Program.Click("Victory"));
    }

    [Fact]
    public void InstructionsAppearEachAfterItsOwnDelay()
    {
        Play.Level(2);
        // Shown counts instruction texts, picked out by containing " to ".
        int Shown() => Host.Find<TextMeshProUGUI>().Count(t => t.text.Contains(" to "));
        Play.Frames(55);
        Assert.Equal(0, Shown());
        Play.Frames(10);
        Assert.Equal(1, Shown());
        Play.Frames(170);
        Assert.Equal(1, Shown());
        Play.Frames(10);
        Assert.Equal(2, Shown());
        Play.Frames(180);
        // The first instruction appears between frames 55 and 65, the second between 235 and 245,
        // and the third by frame 425.
        Assert.Equal(3, Shown());
    }
}
