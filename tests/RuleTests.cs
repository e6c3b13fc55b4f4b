/*
 * Checks the rules for level generation, spike speed and scoring on the story climb level (scene
 * 3) and the endless level (scene 7). It reads platform positions, one private field through
 * Play.Field, and the spikes' Rigidbody2D velocity.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void PlatformRollPicksFromTheTierTableElseAStandardPlatformToASide()
    {
        Play.Level(3);
        Transform[] platforms = Play.Platforms;
        Assert.Contains(platforms, p => p.gameObject.name == "Wide platform");
        Assert.Contains(platforms, p => p.gameObject.name == "Platform");
        // Wide platforms sit at x 0, and standard platforms sit 3 to 5 units to one side.
        Assert.All(platforms.Where(p => p.gameObject.name == "Wide platform"), p => Assert.Equal(0, p.position.x));
        Assert.All(platforms.Where(p => p.gameObject.name == "Platform"), p => Assert.InRange(Mathf.Abs(p.position.x), 3, 5));
        // Each gap is a platform's height minus the one below it; for example, heights 2, 5.2 and
        // 8.5 give gaps of 3.2 and 3.3.
        float[] gaps = platforms.Zip(platforms.Skip(1), (a, b) => b.position.y - a.position.y).ToArray();
        Assert.All(gaps, g => Assert.InRange(g, 3, 3.5f));
    }

    [Fact]
    public void TierAdvancesWithHeightAndTheTriggerAddsTenPlatformsBelowTheBoss()
    {
        Play.Level(3);
        LevelController level = LevelController.instance;
        Transform step = Play.Platforms.First(p => p.position.y > 21);
        Play.Stand(step.position.x, step.position.y + 0.75f);
        // Once the player stands above height 21, the private tier index has reached 1.
        Assert.Equal(1, Play.Field<int>(level, "m_levelIndex"));
        int count = Play.Platforms.Length;
        level.bossHeight = 200;
        // With bossHeight raised to 200, moving the player onto the controller's position adds
        // exactly 10 platforms, none of them wide and at least one glass.
        Play.Player.transform.position = level.transform.position;
        Play.Frames(2);
        Transform[] added = Play.Platforms.Skip(count).ToArray();
        Assert.Equal(10, added.Length);
        Assert.DoesNotContain(added, p => p.gameObject.name == "Wide platform");
        Assert.Contains(added, p => p.gameObject.name == "Glass");
        level.bossHeight = added[0].position.y;
        Play.Player.transform.position = level.transform.position;
        Play.Frames(2);
        // With bossHeight lowered to the first added platform's height, triggering again adds no
        // platforms.
        Assert.Equal(count + 10, Play.Platforms.Length);
    }

    [Fact]
    public void SpikeSpeedIsCappedOnlyInEndlessMode()
    {
        Play.Level(3);
        Play.Player.transform.position = new Vector3(0, 30, 0);
        Host.Frame();
        // In story mode the speed follows the formula: at y 30 it is 0.5 plus 0.6, so 1.1.
        Assert.Equal(0.5f + Play.Player.transform.position.y * 0.02f, LevelController.instance.GetSpike().GetComponent<Rigidbody2D>().velocity.y, 2);
        Play.Level(7, true);
        Play.Player.transform.position = new Vector3(0, 30, 0);
        Host.Frame();
        Assert.Equal(1.1f, LevelController.instance.GetSpike().GetComponent<Rigidbody2D>().velocity.y, 1);
        Play.Player.transform.position = new Vector3(0, 100, 0);
        Host.Frame();
        // In endless mode y 30 still gives 1.1, but at y 100 the formula's 2.5 is capped to 2.
        Assert.Equal(2, LevelController.instance.GetSpike().GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void StoryScoreIsTheDistanceToTheBossFlooredAtZero()
    {
        Play.Level(3);
        LevelController level = LevelController.instance;
        Play.Player.transform.position = new Vector3(0, level.bossHeight - 10.4f, 0);
        // A player 10.4 below the boss scores 10, and any player above the boss scores 0.
        Assert.Equal(10, level.CalculateScore());
        Play.Player.transform.position = new Vector3(0, level.bossHeight + 5, 0);
        Assert.Equal(0, level.CalculateScore());
    }

    [Fact]
    public void LeavingTheCameraKillsThePlayerOnlyInABossFight()
    {
        Play.Level(3);
        Play.Frames(60);
        Play.Player.transform.position = new Vector3(0, 30, 0);
        Play.Frames(100);
        // Outside a boss fight, 100 frames at a height the camera has not reached yet leave the
        // player alive.
        Assert.True(Play.Player);
        Play.Stand(0, Scenes.Arena + 0.75f);
        Play.Frames(100);
        Play.Player.transform.position = new Vector3(0, Scenes.Arena - 10, 0);
        Play.Frames(5);
        // After standing on the arena, dropping 10 units below it sets the death flag within 5
        // frames.
        Assert.True(Play.Player.GetComponentInChildren<Animator>().GetBool("Death"));
    }
}
