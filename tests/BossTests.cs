/*
 * Checks the three story bosses, the endless mode's bosses and its game-over screen by playing
 * whole levels frame by frame. Each test loads a level with Play.Level, advances frames, taps or
 * holds keys through Play and Host, then asserts on objects found with Host.Find and on
 * LevelController, CameraController and the active scene. StartFight and TalkOnTo wrap the opening
 * and closing conversations, Volley taps W once every 30 frames, and NextPlatform picks the next
 * platform while climbing. The frame counts between steps decide when each assert runs, so they
 * must stay in step with the game's own delays.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// Counts every collider tagged Bullet, whatever fired it.
    /// </summary>
    static int EnemyShots => Host.Find<Collider2D>().Count(c => c.CompareTag("Bullet"));
    /// <summary>
    /// Single throws unless exactly one slider is named Health bar.
    /// </summary>
    static Slider HealthBar => Host.Find<Slider>().Single(s => s.gameObject.name == "Health bar");

    /// <summary>Stands the player on the arena floor and lets the start conversation run out.</summary>
    static void StartFight(int level, int lines)
    {
        Play.Level(level);
        Play.Frames(60);
        Play.Stand(0, Scenes.Arena + 0.75f);
        // Each conversation line gets 50 frames to show before a Space tap ends it.
        for (int i = 0; i < lines; i++)
        {
            Play.Frames(50);
            Play.Tap(KeyCode.Space);
        }
    }

    /// <summary>Lets the defeat conversation's line show, then a key ends it and the next scene loads.</summary>
    static void TalkOnTo(int scene)
    {
        Play.Frames(50);
        Play.Tap(KeyCode.Space);
        Play.Frames(65);
        Assert.Equal(scene, Scene);
    }

    static void Volley(int shots)
    {
        for (int i = 0; i < shots; i++)
        {
            Play.Tap(KeyCode.W);
            Play.Frames(30);
        }
    }

    /// <summary>The lowest platform above the player, which must be within reach: a jump lifts the feet about 4.2, a blink 5.</summary>
    static Transform NextPlatform(float reach)
    {
        // The player is stood 0.75 above a platform's centre, so reach minus 0.75 is the highest
        // gap allowed: with reach 5, a platform up to 4.25 above the player's position passes.
        float y = Play.Player.transform.position.y;
        // First throws when no platform lies above the player.
        Transform next = Host.Find<Collider2D>().Where(c => c.CompareTag("Platform") && c.transform.position.y > y)
            .Select(c => c.transform).OrderBy(t => t.position.y).First();
        Assert.InRange(next.position.y - y, 0, reach - 0.75f);
        return next;
    }

    [Fact]
    public void CannonBossTalksThenFiresAndFallsToBullets()
    {
        Play.Level(3);
        Play.Frames(60);
        Play.Stand(0, Scenes.Arena + 0.75f);
        Boss boss = Host.Find<Boss>().Single();
        Slider bar = HealthBar;
        // No Canvas object exists while the fight runs.
        Assert.DoesNotContain(Host.Find<Transform>(), t => t.gameObject.name == "Canvas");
        Assert.Equal(0, LevelController.instance.GetSpike().GetComponent<Rigidbody2D>().velocity.y);
        // The camera's target sits 20 below the boss.
        Assert.Equal(boss.transform.position.y - 20, CameraController.instance.moveTo.y);
        float x = Play.Player.transform.position.x;
        Host.Press(KeyCode.RightArrow);
        Play.Frames(50);
        Host.Release(KeyCode.RightArrow);
        // Fifty frames of holding right leave x unchanged, so the player cannot walk during the
        // opening talk.
        Assert.Equal(x, Play.Player.transform.position.x);
        Play.Tap(KeyCode.Space);
        Play.Frames(50);
        // One Space tap and 50 frames still give no enemy shot; the second tap and 40 frames give
        // the first one.
        Assert.Equal(0, EnemyShots);
        Play.Tap(KeyCode.Space);
        Play.Frames(40);
        Assert.Equal(1, EnemyShots);
        Rigidbody2D shot = Host.Find<Bullet>().Single(b => b.CompareTag("Bullet")).GetComponent<Rigidbody2D>();
        Assert.True(shot.transform.position.x < 0);
        // In the stubs, a rotation's z holds degrees, so the cannon points about 90 degrees
        // clockwise from its rest angle.
        Assert.InRange(Host.Find<Transform>().First(t => t.gameObject.name == "Cannon" && t.parent == boss.transform).rotation.z, -100, -80);
        // A shot that runs level into a platform's side, just under its bottom edge, turns back.
        Transform step = Host.Find<Transform>().Last(t => t.gameObject.name == "Step");
        // The shot is set 3 right of the step's centre and 0.4 below it, heading left at 6; after
        // 15 frames it must head right at 6.
        shot.transform.position = step.position + new Vector3(3, -0.4f, 0);
        shot.velocity = new Vector2(-6, 0);
        Play.Frames(15);
        Assert.Equal(new Vector2(6, 0), shot.velocity);
        Volley(3);
        // Three taps bring the count of tagged shots to 4, and 150 frames later all are gone and
        // the bar is empty.
        Assert.Equal(4, EnemyShots);
        Play.Frames(150);
        Assert.Equal(0, EnemyShots);
        Assert.Equal(0, bar.value);
        Assert.False(bar.gameObject.activeSelf);
        Assert.True(boss.GetComponent<Animator>().GetBool("Destroy"));
        Assert.Contains(Host.Find<TextMeshProUGUI>(), t => t.text.StartsWith("How"));
        // Shots that reach the fallen boss start no second defeat, which would type its line again.
        Volley(2);
        Play.Frames(110);
        Assert.Contains(Host.Find<TextMeshProUGUI>(), t => t.text == "How... could I lose?");
        Play.Frames(100);
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void LaserBossMovesOnItsListFiresLasersAndFallsOnlyToPlayerBullets()
    {
        StartFight(4, 2);
        SecondBoss boss = Host.Find<SecondBoss>().Single();
        Slider bar = HealthBar;
        Play.Frames(40);
        Assert.InRange(boss.transform.position.x, 2.2f, 3.1f);
        Laser laser = Host.Find<Laser>().Single();
        Vector2 aim = (Vector2)(Play.Player.transform.position - laser.transform.position);
        // Precision 1 compares the two x values to one decimal place.
        Assert.Equal(aim.normalized.x, laser.direction.x, 1);
        // The laser's vertical speed is four times its direction's y, to two decimals.
        Assert.Equal(laser.direction.y * 4, laser.GetComponent<Rigidbody2D>().velocity.y, 2);
        Volley(8);
        Play.Frames(90);
        Assert.Equal(0, bar.value);
        Assert.Empty(Host.Find<Laser>());
        TalkOnTo(5);
    }

    [Fact]
    public void FinalBossMovesWithFlippedInputFiresBulletsAndLasersThenTheEnding()
    {
        StartFight(5, 2);
        Rigidbody2D body = Host.Find<ThirdBoss>().Single().GetComponent<Rigidbody2D>();
        Slider bar = HealthBar;
        Host.Press(KeyCode.RightArrow);
        Host.Frame();
        // Holding right moves this boss left at 3.
        Assert.Equal(-3, body.velocity.x);
        Host.Release(KeyCode.RightArrow);
        Host.Frame();
        Assert.Equal(0, body.velocity.x);
        Volley(3);
        Assert.Single(Host.Find<Bullet>(), b => b.CompareTag("Bullet"));
        Assert.Empty(Host.Find<Laser>());
        // This shot reaches the fallen boss during its last words, and must not start them again: the key still ends them.
        Play.Frames(30);
        Play.Tap(KeyCode.W);
        Play.Frames(58);
        Assert.Single(Host.Find<Laser>());
        Host.Press(KeyCode.RightArrow);
        Host.Frame();
        // By now the same key moves the boss right at 3.
        Assert.Equal(3, body.velocity.x);
        Host.Release(KeyCode.RightArrow);
        Play.Frames(60);
        Assert.Equal(0, bar.value);
        Assert.Equal(0, EnemyShots);
        TalkOnTo(6);
    }

    [Fact]
    public void EndlessBossesComeInTurnAtGrowingHeightsAndAddToTheScore()
    {
        // The level is loaded with true as its second argument.
        Play.Level(7, true);
        Play.Frames(60);
        EndlessLevelController level = (EndlessLevelController)LevelController.instance;
        GameObject canvas = Play.Named("Canvas");
        float[] heights = new float[3];
        for (int i = 0; i < 3; i++)
        {
            heights[i] = level.bossHeight;
            MonoBehaviour boss = null;
            // Climbs from platform to platform, each within a blink (the floor's first step may need one), up to the
            // boss's arena, 29 below it.
            while (!boss || Play.Player.transform.position.y < boss.transform.position.y - 29)
            {
                Transform next = NextPlatform(5);
                Play.Stand(next.position.x, next.position.y + 0.75f);
                // SingleOrDefault throws if both endless boss kinds are present at once.
                boss = Host.Find<MonoBehaviour>().SingleOrDefault(b => b is EndLessFirstBoss || b is EndlessSecondBoss);
            }
            float arena = Play.Player.transform.position.y;
            // Only the second of the three bosses is the EndlessSecondBoss kind.
            Assert.Equal(i == 1, boss is EndlessSecondBoss);
            Assert.True(CameraController.instance.inBossFight);
            Assert.False(canvas.activeSelf);
            Volley(3);
            Play.Frames(330);
            Assert.False(boss);
            Assert.False(CameraController.instance.inBossFight);
            Assert.True(canvas.activeSelf);
            Assert.True(Play.Player.GetComponent<PlayerController>().Grounded());
            // After the fight the player stands grounded at the arena's height, to one decimal
            // place.
            Assert.Equal(arena, Play.Player.transform.position.y, 1);
            NextPlatform(4.2f);
        }
        // The first gap between boss heights falls between 50 and 53.5, the second between 30 and
        // 33.5.
        Assert.InRange(heights[1] - heights[0], 50, 53.5f);
        Assert.InRange(heights[2] - heights[1], 30, 33.5f);
        // After three bosses the score is 300 above the rounded height: a height of 123.4 expects
        // 423.
        Assert.Equal(Mathf.RoundToInt(level.height) + 300, level.CalculateScore());
    }

    [Fact]
    public void EndlessGameOverShowsAndSavesTheHighScoreAndRRestarts()
    {
        Play.Level(7, true);
        Play.Frames(60);
        Play.Player.transform.position = new Vector3(0, 20, 0);
        Play.Frames(30);
        // Lifted to a y of 20, the player is then moved onto the spike, and 70 frames later the
        // score reads 20.
        Play.Player.transform.position = LevelController.instance.GetSpike().transform.position;
        Play.Frames(70);
        int score = LevelController.instance.CalculateScore();
        Assert.Equal(20, score);
        Assert.Contains(Host.Find<TextMeshProUGUI>(), t => t.text == "Your Score: 20\n Highest Score: 20");
        // The save file must hold the high score as the JSON text "highestScore":20.
        Assert.Contains("\"highestScore\":20", File.ReadAllText(Play.SavePath));
        Play.Tap(KeyCode.R);
        // After R and 65 frames, scene 7 is loaded again with a player in it.
        Play.Frames(65);
        Assert.Equal(7, Scene);
        Assert.True(Play.Player);
    }
}
