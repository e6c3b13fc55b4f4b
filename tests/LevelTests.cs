/*
 * Plays the gameplay scenes and checks them from outside: each test loads a level through
 * Play.Level, moves time on with Play.Frames or Host.Frame, feeds keys with Host.Press,
 * Host.Release or Play.Tap, and then asserts on the objects it finds in the scene. Play.Menu
 * reseeds Random with 1 and points the save at a fresh temporary folder, so each test starts from
 * the same generated layout. The tests read the static GameController, LevelController and
 * CameraController instances, and these change whenever a scene loads, so every test calls
 * Play.Level before it touches them. Sound checks read Played before and after an action, so they
 * count only the clips that action adds.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Counts the entries in the played list of the GameController's AudioSource; a test's own
    /// numbers come from differences in this count, never from its absolute value.
    /// </summary>
    static int Played => GameController.instance.GetComponent<AudioSource>().played.Count;

    [Fact]
    public void ClimbLevelSpawnsThePlayerWallsAndPlatformsUpToTheBoss()
    {
        Play.Level(3);
        GameObject player = Play.Player;
        Assert.True(Play.Named("Cannon").activeSelf);
        // Exactly two wall colliders are expected, at x of -9 and 9, and both are children of the
        // camera so that they follow it up the level.
        Collider2D[] walls = Host.Find<Collider2D>().Where(c => c.CompareTag("Wall")).ToArray();
        Assert.Equal(new[] { -9f, 9f }, walls.Select(c => c.transform.position.x).OrderBy(x => x));
        Assert.All(walls, c => Assert.Same(CameraController.instance.transform, c.transform.parent));
        float[] heights = Play.Platforms.Select(p => p.position.y).ToArray();
        // The tallest platform sits between BossHeight and 3.5 above it, which fits the 3 to 3.5
        // gaps that RuleTests checks.
        Assert.InRange(heights.Length, 10, 14);
        Assert.InRange(heights.Max(), Scenes.BossHeight, Scenes.BossHeight + 3.5f);
        Host.Press(KeyCode.RightArrow);
        Play.Frames(30);
        // Holding right through the first 30 frames after loading must leave x at exactly 0; only
        // the next 40 frames of holding move the player.
        Assert.Equal(0, player.transform.position.x);
        Play.Frames(40);
        Host.Release(KeyCode.RightArrow);
        Assert.InRange(player.transform.position.x, 1, 9);
        Slider map = Play.Named("Minimap").GetComponent<Slider>();
        Assert.Equal(Scenes.BossHeight, map.maxValue);
        Vector3 step = Play.Platforms[0].position;
        // The player is placed 0.75 above the platform's centre, and Play.Stand asserts that the
        // player is grounded there.
        Play.Stand(step.x, step.y + 0.75f);
        // The minimap value follows the player's height, compared to 3 decimals.
        Assert.Equal(player.transform.position.y, map.value, 3);
    }

    [Fact]
    public void SpikesRiseFasterWithHeightRemovePlatformsAndKillThePlayer()
    {
        Play.Level(3);
        Rigidbody2D spikes = LevelController.instance.GetSpike().GetComponent<Rigidbody2D>();
        GameObject floor = Play.Named("Floor");
        Play.Frames(60);
        // Spike speed is 0.5 plus 0.02 per unit of player height; for example, a player at y 10
        // gives 0.6.
        Assert.Equal(0.5f + Play.Player.transform.position.y * 0.02f, spikes.velocity.y, 3);
        // The loop is capped at 1500 frames so that a run which never ends cannot hang, and it
        // stops on the first frame where GameOver is set.
        for (int i = 0; i < 1500 && !GameController.instance.GameOver; i++)
        {
            Host.Frame();
        }
        // A destroyed Unity object compares as false, so this shows that the rising spikes removed
        // the floor.
        Assert.False(floor);
        Assert.True(GameController.instance.GameOver);
    }

    [Fact]
    public void PlayerRunsFacesItsWayJumpsAndCutsShortJumps()
    {
        Play.Level(2);
        Play.Frames(60);
        GameObject player = Play.Player;
        // Jump presses Space, releases it at frame index hold, and returns the highest rise over
        // 80 frames; a hold of 80 never releases inside the loop.
        float Jump(int hold)
        {
            float start = player.transform.position.y, top = start;
            Host.Press(KeyCode.Space);
            for (int i = 0; i < 80; i++)
            {
                if (i == hold)
                {
                    Host.Release(KeyCode.Space);
                }
                Host.Frame();
                top = Mathf.Max(top, player.transform.position.y);
            }
            return top - start;
        }
        int played = Played;
        Assert.InRange(Jump(80), 4, 4.5f);
        // One full jump must add exactly two clips.
        Assert.Equal(played + 2, Played);
        // Releasing after 2 frames cuts the rise to between 0.5 and 1.5, against 4 to 4.5 for a
        // full jump.
        Assert.InRange(Jump(2), 0.5f, 1.5f);
        Host.Release(KeyCode.Space);
        SpriteRenderer sprite = player.GetComponentInChildren<SpriteRenderer>();
        Host.Press(KeyCode.D);
        Play.Frames(30);
        Host.Release(KeyCode.D);
        Play.Frames(5);
        // D also runs right: 30 frames held plus 5 frames to settle put x between 3.5 and 4.5.
        Assert.InRange(player.transform.position.x, 3.5f, 4.5f);
        Assert.False(sprite.flipX);
        Play.Tap(KeyCode.LeftArrow);
        // flipX is false while facing right, and a single tap of the left arrow is enough to turn
        // the sprite.
        Assert.True(sprite.flipX);
        Play.Stand(0, 12.25f);
        float x = player.transform.position.x;
        Play.Frames(30);
        // With no key held, standing at height 12.25 shifts the player 1 unit in x over 30 frames.
        Assert.Equal(x + 1, player.transform.position.x, 1);
    }

    [Fact]
    public void BlinkMovesPlayerAndCameraUpAndCoolsDown()
    {
        Play.Level(2);
        Play.Frames(60);
        GameObject player = Play.Player;
        Animator animator = player.GetComponentInChildren<Animator>();
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Image cooldown = Play.Named("Cooldown").GetComponent<Image>();
        // The "Cold Down" flag is true while the blink is available; it turns false after use and
        // back to true once the cooldown ends.
        Assert.True(animator.GetBool("Cold Down"));
        Host.Press(KeyCode.F);
        Host.Frame();
        // While F is held, the indicator sits 5 units above the player in local space, which is
        // the blink distance checked below.
        Assert.Equal(5, Play.Named("Flash indicator").transform.localPosition.y);
        float y = player.transform.position.y, cameraY = CameraController.instance.transform.position.y;
        int played = Played;
        Host.Release(KeyCode.F);
        Host.Frame();
        // Releasing F moves the player and the camera up 5 units in the same frame, and it lowers
        // gravity to 0.75 and adds one clip.
        Assert.Equal(y + 5, player.transform.position.y, 1);
        Assert.Equal(cameraY + 5, CameraController.instance.transform.position.y, 0);
        Assert.Equal(0.75f, body.gravityScale);
        Assert.Equal(played + 1, Played);
        Play.Frames(61);
        // Gravity is back to 3 after 61 frames.
        Assert.Equal(3, body.gravityScale);
        Play.Frames(119);
        // After 180 frames from the blink, the cooldown image is filled to 0.6, compared to 1
        // decimal.
        Assert.Equal(0.6f, cooldown.fillAmount, 1);
        Assert.False(animator.GetBool("Cold Down"));
        Play.Tap(KeyCode.F);
        // During the cooldown, tapping F does not even show the indicator.
        Assert.DoesNotContain(Host.Find<Transform>(), t => t.gameObject.name == "Flash indicator");
        Play.Frames(120);
        Assert.True(animator.GetBool("Cold Down"));
    }

    [Fact]
    public void WeaponPickupLetsThePlayerShootOncePerInterval()
    {
        Play.Level(2);
        Play.Frames(60);
        // The player cannot fire until the weapon is picked up.
        Assert.False(Play.Player.GetComponent<PlayerController>().canFire);
        Play.Stand(-4, 3.25f);
        // Standing at (-4, 3.25) collects the weapon, so no object tagged Weapon is left.
        Assert.DoesNotContain(Host.Find<Transform>(), t => t.CompareTag("Weapon"));
        Assert.True(Play.Named("Cannon").activeSelf);
        Play.Tap(KeyCode.W);
        // W fires nothing right after the pickup; after 30 more frames, one tap of the up arrow
        // fires exactly one bullet.
        Assert.Empty(Host.Find<Bullet>());
        Play.Frames(30);
        Play.Tap(KeyCode.UpArrow);
        Bullet bullet = Assert.Single(Host.Find<Bullet>());
        Assert.True(bullet.CompareTag("Player Bullet"));
        // The bullet starts more than 1 unit above the player, and it is destroyed within 300
        // frames.
        Assert.True(bullet.transform.position.y > Play.Player.transform.position.y + 1);
        Play.Frames(300);
        Assert.False(bullet);
    }

    [Fact]
    public void DeathEndsTheGameAndRRestartsTheLevel()
    {
        Play.Level(2);
        Play.Frames(60);
        GameObject player = Play.Player;
        int played = Played;
        // Placing the player at (4, 10.5) kills it within 2 frames: the death animation flag is
        // set, the body turns static, and one clip plays.
        player.transform.position = new Vector3(4, 10.5f, 0);
        Play.Frames(2);
        Assert.True(player.GetComponentInChildren<Animator>().GetBool("Death"));
        Assert.Equal(RigidbodyType2D.Static, player.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(played + 1, Played);
        Play.Frames(61);
        // The player object is destroyed 61 frames later, and GameOver is set at that point.
        Assert.False(player);
        Assert.True(GameController.instance.GameOver);
        Play.Frames(60);
        Assert.Contains(Host.Find<TextMeshProUGUI>(), t => t.text == "GAME OVER - press R");
        Assert.Contains(Host.Find<Text>(), t => t.text == "So…close");
        Play.Tap(KeyCode.R);
        Play.Frames(60);
        // R reloads the same scene, build index 2, with a fresh player and GameOver cleared.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Play.Player);
        Assert.False(GameController.instance.GameOver);
    }

    [Fact]
    public void CameraFollowsThePlayersHeight()
    {
        Play.Level(2);
        Play.Frames(60);
        Play.Stand(4, 6.25f);
        Play.Frames(150);
        Vector3 camera = CameraController.instance.transform.position;
        // The tuple compares every axis in one assertion: x stays 0, z stays -10, and y, rounded
        // to 2 decimals, reaches the player's height of 6.25 within 150 frames.
        Assert.Equal((0f, 6.25f, -10f), (camera.x, (float)System.Math.Round(camera.y, 2), camera.z));
    }

    [Fact]
    public void HudShowsScoreAndIndicatorsWhileTheirPointIsInView()
    {
        // Shown is true when Host.Find lists a Transform whose object has that name.
        bool Shown(string name) => Host.Find<Transform>().Any(t => t.gameObject.name == name);
        Play.Level(2);
        Assert.False(Shown("Spike indicator") || Shown("Boss indicator"));
        Play.Level(3);
        Play.Frames(2);
        Assert.Equal(LevelController.instance.CalculateScore().ToString(), Play.Named("Height").GetComponent<TextMeshProUGUI>().text);
        Transform spike = Play.Named("Spike indicator").transform;
        // The spike indicator's y scale is 30 divided by the height gap between player and spikes;
        // for example, a gap of 15 gives 2.
        Assert.Equal(30 / (Play.Player.transform.position.y - LevelController.instance.GetSpike().transform.position.y), spike.localScale.y, 3);
        Assert.False(Shown("Boss indicator"));
        // A platform between 26 and 29.5 brings the boss point into view: after 150 frames the
        // boss indicator shows and the spike indicator is gone.
        Vector3 step = Play.Platforms.First(p => p.position.y > 26 && p.position.y <= 29.5f).position;
        Play.Stand(step.x, step.y + 0.75f);
        Play.Frames(150);
        Assert.True(Shown("Boss indicator"));
        Assert.False(Shown("Spike indicator"));
        Assert.Equal(LevelController.instance.CalculateScore().ToString(), Play.Named("Height").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void LevelLabelShowsHalfTheLevel()
    {
        Play.Level(5);
        // Scene 5 is labelled "Level2", since 5 halved in integer division is 2.
        Assert.Equal("Level2", Play.Named("Level label").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void PlatformKindsAndPickupsReactToThePlayer()
    {
        Play.Level(2);
        Play.Frames(60);
        GameObject glass = Play.Named("Glass");
        Play.Stand(-4, 3.25f);
        // Glass shows its broken sprite as soon as the player stands on it, and it is destroyed 60
        // frames later.
        Assert.Equal("broken", glass.GetComponent<SpriteRenderer>().sprite.name);
        Play.Frames(60);
        Assert.False(glass);
        SpriteRenderer[] lights = Host.Find<HighLight>().Select(h => h.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Equal(new[] { "blank", "lit" }, lights.Select(l => l.sprite.name));
        Play.Stand(4, 6.25f);
        // Standing at (4, 6.25) swaps which of the two highlights is lit.
        Assert.Equal(new[] { "lit", "blank" }, lights.Select(l => l.sprite.name));
        Play.Frames(30);
        Play.Tap(KeyCode.W);
        GameObject monster = Play.Named("Monster");
        Play.Frames(20);
        // A W tap here removes the monster within 20 frames and leaves no bullet behind.
        Assert.False(monster);
        Assert.Empty(Host.Find<Bullet>());
        Play.Stand(0, 18.25f);
        Play.Frames(65);
        // Standing at (0, 18.25) loads scene 3 within 65 frames.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Play.Frames(60);
        Assert.Equal(2, Host.Find<Transform>().Count(t => t.CompareTag("BackGround")));
        Play.Player.transform.position = new Vector3(0, 10, 0);
        Play.Frames(2);
        // Moving the player to y 10 adds a third background at y 20 and moves the background
        // trigger up to 20.
        Assert.Equal(new[] { 0f, 10f, 20f }, Host.Find<Transform>().Where(t => t.CompareTag("BackGround")).Select(t => t.position.y));
        Assert.Equal(20, Play.Named("Background trigger").transform.position.y);
    }
}
