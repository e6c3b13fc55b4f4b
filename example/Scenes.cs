// Plays the engine's part: the build list, each scene built in code as the engine would load it, with
// the real components from src/, their serialized fields filled in, and blank placeholder art and sound.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layer number given to every platform; the player's ground mask below is built from it as 1
    /// &lt;&lt; 8 = 256.
    /// </summary>
    public const int Ground = 8;
    public const float BossHeight = 40;
    /// <summary>
    /// Height of the arena platform in the climb scenes: 40 + 20 = 60.
    /// </summary>
    public const float Arena = BossHeight + 20;
    /// <summary>
    /// Width of the play area, used for the floor, the camera boundary (Width + 2 = 20), the
    /// background triggers and LevelController.gameWidth.
    /// </summary>
    const float Width = 18;

    /// <summary>
    /// Shared placeholders and prefabs, made once by Register. The scene builders run again on
    /// every load and reuse them, so Register must come before the first scene loads.
    /// </summary>
    static Sprite s_sprite;
    static AudioClip s_sound;
    static GameObject s_player, s_wall, s_spikes, s_platform, s_glass, s_bullet, s_laser;
    static GameObject[] s_backgrounds;
    static GameObject s_boss, s_secondBoss, s_thirdBoss, s_endlessBoss, s_endlessSecondBoss;

    /// <summary>Makes the prefabs and registers the build list; the random generator is seeded, so a run repeats.</summary>
    public static void Register()
    {
        UnityEngine.Random.InitState(1);
        s_sprite = new Sprite { name = "blank" };
        s_sound = new AudioClip { name = "sound" };
        // The player's shot is tagged "Player Bullet". The laser, tagged "Bullet", is a thin 0.3
        // by 2 trigger, and Laser.Start sets its velocity to direction times this m_speed of 4.
        s_bullet = Projectile("Player Bullet", 0.3f, 0.3f);
        Add<Bullet>(s_bullet);
        s_laser = Projectile("Bullet", 0.3f, 2f);
        Add<Laser>(s_laser, "m_speed", 4f);
        s_player = PlayerPrefab();
        s_wall = Host.Prefab("Wall");
        s_wall.tag = "Wall";
        Box(s_wall, 1, 40);
        s_spikes = Host.Prefab("Spikes");
        s_spikes.tag = "Enemy";
        // Spikes start 12 below the origin as a kinematic 30 by 2 trigger tagged Enemy.
        s_spikes.transform.position = new Vector3(0, -12, 0);
        Box(s_spikes, 30, 2, true);
        Body(s_spikes, RigidbodyType2D.Kinematic);
        Add<Spike>(s_spikes);
        // With no parent these become prefabs outside the scene, handed to the level by field. The
        // glass one gets an m_DestroyDelay of 1 and the blank sprite as m_destroyed.
        s_platform = Platform("Platform", null, 0, 0);
        s_glass = Platform("Glass", null, 0, 0);
        Add<GlassPlatform>(s_glass, "m_DestroyDelay", 1f, "m_destroyed", s_sprite);
        s_backgrounds = new[] { Background("Wall tiles"), Background("Window tiles") };
        s_boss = BossPrefab<Boss>(false);
        s_secondBoss = BossPrefab<SecondBoss>(false);
        s_thirdBoss = BossPrefab<ThirdBoss>(false);
        s_endlessBoss = BossPrefab<EndLessFirstBoss>(true);
        s_endlessSecondBoss = BossPrefab<EndlessSecondBoss>(true);
        // Scene indices are 0 Menu, 1 Story, 2 Tutorial, 3 to 5 the three climbs (only the first
        // with a subtitle), 6 Ending and 7 Endless. Each entry is a builder run afresh whenever
        // its scene loads.
        Host.BuildList(Menu, Story, Tutorial, () => Climb(s_boss, true),
            () => Climb(s_secondBoss, false), () => Climb(s_thirdBoss, false), Ending, Endless);
    }

    /// <summary>
    /// Without a parent the object becomes a prefab, outside the scene and getting no messages, so
    /// scene roots go through Root instead. With a parent it joins the parent's hierarchy, and x
    /// and y are local to that parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject go = parent ? new GameObject(name) : Host.Prefab(name);
        if (parent)
        {
            go.transform.SetParent(parent);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.tag = tag;
        return go;
    }

    static GameObject Root(string name, float x = 0, float y = 0) => new GameObject(name) { transform = { position = new Vector3(x, y, 0) } };

    /// <summary>
    /// fields alternates name and value, so Add&lt;Laser&gt;(go, "m_speed", 4f) sets m_speed to 4.
    /// Host.Set throws for an unknown name, and FieldInfo.SetValue does not convert types, so a
    /// float field needs 4f, not 4.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(c, (string)fields[i], fields[i + 1]);
        }
        return c;
    }

    static Collider2D Box(GameObject go, float width, float height, bool trigger = false, float offsetY = 0)
        => Add<Collider2D>(go, "size", new Vector2(width, height), "isTrigger", trigger, "offset", new Vector2(0, offsetY));

    static void Body(GameObject go, RigidbodyType2D type, float gravity = 1)
        => Add<Rigidbody2D>(go, "bodyType", type, "gravityScale", gravity);

    static TextMeshProUGUI Label(Transform parent, string name, string text = "", bool active = true)
    {
        GameObject go = Make(name, parent);
        go.SetActive(active);
        return Add<TextMeshProUGUI>(go, "text", text);
    }

    /// <summary>
    /// minValue and maxValue are set before value because the slider clamps on setting value. A
    /// health bar given 3 before maxValue became 3 would stop at the default top of 1.
    /// </summary>
    static Slider Bar(Transform parent, string name, float min, float max, float value)
    {
        Slider s = Add<Slider>(Make(name, parent), "minValue", min, "maxValue", max);
        s.value = value;
        return s;
    }

    static GameObject Projectile(string tag, float width, float height)
    {
        GameObject go = Make(tag, tag: tag);
        Box(go, width, height, true);
        Body(go, RigidbodyType2D.Kinematic);
        return go;
    }

    /// <summary>
    /// Each platform gets tag Platform, the Ground layer, a 0.5 high box of the given width (4
    /// unless told) and a sprite; a null parent makes it a prefab.
    /// </summary>
    static GameObject Platform(string name, Transform parent, float x, float y, float width = 4)
    {
        GameObject go = Make(name, parent, x, y, "Platform");
        go.layer = Ground;
        Box(go, width, 0.5f);
        Add<SpriteRenderer>(go, "sprite", s_sprite);
        return go;
    }

    static GameObject Background(string name)
    {
        GameObject go = Make(name, tag: "BackGround");
        Box(go, Width, 10, true);
        Add<SpriteRenderer>(go, "sprite", s_sprite);
        return go;
    }

    /// <summary>
    /// A dynamic body with gravity 3 and a 0.8 by 1 box centred on the object, so its bottom is at
    /// -0.5, where the two ground checks sit at x -0.3 and 0.3.
    /// </summary>
    static GameObject PlayerPrefab()
    {
        GameObject player = Make("Player", tag: "Player");
        player.transform.position = new Vector3(0, 0.5f, 0);
        Body(player, RigidbodyType2D.Dynamic, 3);
        Box(player, 0.8f, 1);
        GameObject sprite = Make("Sprite", player.transform);
        Add<SpriteRenderer>(sprite, "sprite", s_sprite);
        Add<Animator>(sprite);
        GameObject cannon = Make("Cannon", player.transform, 0, 0.6f);
        cannon.SetActive(false);
        // Made without a parent, the flash indicator is a prefab of its own, not part of the
        // player, so a copied player still refers to this one object.
        GameObject indicator = Make("Flash indicator");
        Add<SpriteRenderer>(indicator, "sprite", s_sprite);
        // m_Ground is the Ground layer mask, 256. The cooldown Image sits on a child of the
        // player, so each copy of the player gets its own.
        Add<PlayerController>(player, "speed", 8f, "m_GroundChecks", new[] { Make("Ground check", player.transform, -0.3f, -0.5f).transform,
            Make("Ground check", player.transform, 0.3f, -0.5f).transform }, "m_Ground", (LayerMask)(1 << Ground),
            "m_JumpOffSpeed", 16f, "m_JumpHeightRatio", 1f, "m_jumpSoundEffect", s_sound, "m_landSoundEffect", s_sound,
            "m_flashSoundEffect", s_sound, "m_flashIndicator", indicator, "m_flashCooldown", Add<Image>(Make("Cooldown", player.transform)),
            "m_cannon", cannon, "bullet", s_bullet, "m_bulletSpeed", 12f, "m_attackInterval", 0.5f,
            "m_deathSoundEffect", s_sound, "m_deathTime", 1f, "m_wakeupTime", 1f);
        return player;
    }

    /// <summary>
    /// Text box and subtitle share one child object; play is false for lines handed to a
    /// Conversation.
    /// </summary>
    static Scene1Subtitle Line(Transform parent, string text, bool play = true)
    {
        GameObject go = Make("Subtitle", parent);
        return Add<Scene1Subtitle>(go, "textBox", Add<TextMeshProUGUI>(go), "scene1Subtitle", text, "startPlay", play);
    }

    static Conversation Talk(Transform parent, bool startPlay, GameObject end, params string[] lines)
    {
        GameObject go = Make("Conversation", parent);
        return Add<Conversation>(go, "m_startPlay", startPlay, "m_endGameObject", end,
            "m_subtitles", Array.ConvertAll(lines, l => Line(go.transform, l, false)));
    }

    /// <summary>A boss at the origin of its prefab; LevelController places it 50 above the boss height.</summary>
    static GameObject BossPrefab<T>(bool endless) where T : Component
    {
        GameObject boss = Make(typeof(T).Name, tag: "Enemy");
        Box(boss, 4, 2, true);
        Add<Animator>(boss);
        Add<SpriteRenderer>(boss, "sprite", s_sprite);
        // Two fire points sit 3 to either side and 2 below. Health is 3, and the bar runs from 0
        // to 3, starting full.
        Transform[] points = { Make("Fire point", boss.transform, -3, -2).transform, Make("Fire point", boss.transform, 3, -2).transform };
        Slider health = Bar(boss.transform, "Health bar", 0, 3, 3);
        T c = Add<T>(boss, "m_health", 3, "m_fireTransforms", points, "m_healthBar", health, "m_attackInterval", 1.5f);
        if (c is SecondBoss)
        {
            // SecondBoss and ThirdBoss both get the shared s_laser prefab with laserLifeTime 8.
            Host.Set(c, "m_bullet", s_laser);
            Host.Set(c, "laserLifeTime", 8f);
            Host.Set(c, "m_cameraDisplace", 20f);
            if (!endless)
            {
                Host.Set(c, "loop", true);
                // The story SecondBoss loops three moves whose x values sum to 4 - 8 + 4 = 0 and
                // whose times add to 1 + 2 + 1 = 4. The endless one gets an empty list.
                Host.Set(c, "m_movements", new[] { new Movement { x = 4, time = 1 }, new Movement { x = -8, time = 2 }, new Movement { x = 4, time = 1 } });
                Host.Set(c, "m_startConversation", Talk(boss.transform, false, null, "Lasers never miss.", "Stand still and see."));
                Host.Set(c, "m_defeatConversation", Talk(boss.transform, false, null, "The lasers... missed."));
            }
            else
            {
                Host.Set(c, "m_movements", new Movement[0]);
            }
        }
        else
        {
            // Every other boss gets a fresh 0.4 trigger bullet prefab with Bullet, cannons 3 to
            // either side and 1 below, bullet speed 6 and a camera offset of 20 down.
            GameObject bullet = Projectile("Bullet", 0.4f, 0.4f);
            Add<Bullet>(bullet);
            Host.Set(c, "m_bullet", bullet);
            Host.Set(c, "m_cannons", new[] { Make("Cannon", boss.transform, -3, -1).transform, Make("Cannon", boss.transform, 3, -1).transform });
            Host.Set(c, "m_bulletSpeed", 6f);
            Host.Set(c, "m_cameraOffset", new Vector3(0, -20, 0));
        }
        // The type test also matches classes derived from Boss; the endless prefabs skip this
        // dialogue.
        if (c is Boss && !endless)
        {
            Host.Set(c, "m_conversation", Talk(boss.transform, false, null, "So you climbed all the way up here?", "My cannons will send you back down."));
            Host.Set(c, "defeatSubtitle", Line(boss.transform, "How... could I lose?", false));
            GameObject begin = Make("Boss fight subtitle", boss.transform);
            Add<BossFightBeginSubtitle>(begin, "textBox", begin);
            Add<Text>(begin);
        }
        if (c is ThirdBoss)
        {
            Body(boss, RigidbodyType2D.Kinematic);
            Host.Set(c, "m_laser", s_laser);
            Host.Set(c, "laserLifeTime", 8f);
            Host.Set(c, "speed", 3f);
            Host.Set(c, "m_invertInterval", 3f);
            Host.Set(c, "m_startConversation", Talk(boss.transform, false, null, "This is the last floor.", "Your own feet will betray you."));
            Host.Set(c, "m_defeatConversation", Talk(boss.transform, false, null, "Go then. The way out is open."));
        }
        if (endless)
        {
            // Endless bosses bring their own steps, since generation stops at the boss height. The boss stands
            // beside them in its prefab, so they stay when it removes itself and the climb goes on from the arena.
            GameObject prefab = Host.Prefab(boss.name);
            // From here on boss is the wrapper, so the wrapper is what the level receives.
            boss.transform.SetParent(prefab.transform);
            boss = prefab;
            // Relative to the wrapper, steps go from (-4, -48) up by 3 to (4, -33), alternating
            // sides. The 16 wide arena is at -29, 4 above the last step.
            for (int i = 0; i < 6; i++)
            {
                Platform("Step", boss.transform, i % 2 == 0 ? -4 : 4, -48 + 3 * i);
            }
            Platform("Arena", boss.transform, 0, -29, 16);
        }
        return boss;
    }

    static void Menu()
    {
        GameObject game = Root("GameController");
        GameObject fade = Make("Fade canvas", game.transform);
        fade.SetActive(false);
        // The fade image starts black with alpha 0, on a canvas that starts hidden.
        Image fadeImage = Add<Image>(Make("Fade", fade.transform), "color", new Color(0, 0, 0, 0));
        GameObject gameOver = Make("Game over", game.transform);
        gameOver.SetActive(false);
        Add<TextMeshProUGUI>(gameOver, "text", "GAME OVER - press R");
        GameObject subtitle = Make("Game over subtitle", gameOver.transform);
        Add<Text>(subtitle);
        Add<GameOverSubtitle>(subtitle, "textBox", subtitle);
        // One endless button object is given to both GameController and MainMenu, so both work on
        // the same object; it starts inactive.
        GameObject endless = Root("Endless button");
        Add<TextMeshProUGUI>(endless, "text", "ENDLESS");
        endless.SetActive(false);
        Add<AudioSource>(game);
        Add<GameController>(game, "m_fadeoutImage", fadeImage, "m_canvas", fade, "m_gameOver", gameOver, "m_endlessButton", endless,
            "m_scoreUI", Label(game.transform, "Score", "", false));
        Sprite second = new Sprite { name = "background2" };
        GameObject menu = Root("Menu");
        Add<Image>(menu, "sprite", s_sprite);
        Add<MainMenu>(menu, "background1", s_sprite, "background2", second, "m_endlessButton", endless);
        Add<Background>(menu, "background1", s_sprite, "background2", second);
    }

    static void Story()
    {
        GameObject story = Root("Story");
        GameObject[] pages = new GameObject[3];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = Label(story.transform, "Page", "Story page " + (i + 1) + " - press any key", false).gameObject;
        }
        Add<StoryController>(story, "stories", pages);
        // This subtitle has m_startPause 0.5, destroy set and m_destroyTime 2. Its text box is a
        // label under the Story root, assigned after Add.
        Add<Scene1Subtitle>(Root("Subtitle"), "m_startPause", 0.5f, "destroy", true, "m_destroyTime", 2f).textBox
            = Label(story.transform, "Subtitle text");
    }

    /// <summary>What every level scene has: camera with its boundary, HUD, pause menu, level label and the floor.</summary>
    static void LevelParts(LevelController level, GameObject boss, bool climb)
    {
        GameObject camera = Root("Main Camera");
        // At z -10 with size 14 and aspect 0.75, the stub camera maps 28 units of height and 21 of
        // width (x goes to x / 21 + 0.5). The boundary trigger under it is 20 by 30.
        camera.transform.position = new Vector3(0, 0, -10);
        Camera cam = Add<Camera>(camera, "orthographicSize", 14f, "aspect", 0.75f);
        Add<CameraController>(camera);
        GameObject boundary = Make("Boundary", camera.transform);
        Box(boundary, Width + 2, 30, true);
        Add<CameraBoundary>(boundary);

        GameObject hud = Root("HUD");
        GameObject canvas = Make("Canvas", hud.transform);
        Add<UIController>(hud, "m_Canvas", canvas, "m_spikeDistance", Label(canvas.transform, "Spike distance"),
            "m_height", Label(canvas.transform, "Height"), "m_spikeIndicator", Make("Spike indicator", canvas.transform),
            "m_bossIndicator", Make("Boss indicator", canvas.transform));

        GameObject pause = Root("Pause");
        GameObject pauseMenu = Make("Pause menu", pause.transform);
        pauseMenu.SetActive(false);
        // The volume slider runs from -80 to 0 and starts at 0. Each level scene makes its own
        // mixer object named Master.
        Bar(pauseMenu.transform, "Volume", -80, 0, 0);
        Add<MenuScript>(pause, "pauseMenu", pauseMenu, "audioMixer", new AudioMixer { name = "Master" });
        GameObject label = Root("Level label");
        Add<LevelText>(label, "m_level", Add<TextMeshProUGUI>(label));
        // The floor is a Width-wide platform at y -1 under a Ground root.
        Platform("Floor", Root("Ground").transform, 0, -1, Width);

        // There are two generation bands: up to height 20, 8 wide platforms at probability 0.2;
        // then up to 1000, glass at 0.3. Both bands use minGapX 3 and minGapY to maxGapY of 3 to
        // 3.5.
        Level low = new Level { maxHeight = 20, minGapX = 3, minGapY = 3, maxGapY = 3.5f,
            platforms = new[] { new Platform { platform = Platform("Wide platform", null, 0, 0, 8), m_probability = 0.2f } } };
        Level high = new Level { maxHeight = 1000, minGapX = 3, minGapY = 3, maxGapY = 3.5f,
            platforms = new[] { new Platform { platform = s_glass, m_probability = 0.3f } } };
        Box(level.gameObject, Width, 1, true);
        Host.Set(level, "playerObject", s_player);
        Host.Set(level, "m_playerWakeUp", true);
        // Random generation, firing, spikes and the boss fight are on only when climbing, so the
        // tutorial gets none of them.
        Host.Set(level, "m_randomLevelGeneration", climb);
        Host.Set(level, "m_canFire", climb);
        Host.Set(level, "m_standardPlatform", s_platform);
        Host.Set(level, "m_levels", new[] { low, high });
        Host.Set(level, "wall", s_wall);
        Host.Set(level, "spikes", s_spikes);
        Host.Set(level, "spikeSpeed", 0.5f);
        Host.Set(level, "m_heightSpeedRatio", 0.02f);
        Host.Set(level, "m_bossObject", boss);
        Host.Set(level, "m_miniMap", Bar(canvas.transform, "Minimap", 0, 1, 0));
        level.spike = climb;
        level.bossFight = climb;
        level.bossHeight = BossHeight;
        level.gameWidth = Width;
        level.mainCamera = cam;
        if (climb)
        {
            // Only climbing scenes get a background trigger, holding both tile prefabs with a
            // distance of 10.
            GameObject tiles = Root("Background trigger");
            Box(tiles, Width, 1, true);
            Add<BackGround>(tiles, "m_backgrounds", s_backgrounds, "m_distance", 10f);
        }
    }

    static void Tutorial()
    {
        LevelParts(Add<LevelController>(Root("Level")), null, false);
        Add<Scene2Subtitle>(Root("Subtitle"), "textBox", Add<Text>(Root("Subtitle text")).gameObject);
        GameObject tutorial = Root("Tutorial");
        Transform t = tutorial.transform;
        // This glass shows its own "broken" sprite as m_destroyed, unlike the shared glass prefab.
        GameObject glass = Platform("Glass", t, -4, 2.5f);
        Add<GlassPlatform>(glass, "m_DestroyDelay", 1f, "m_destroyed", new Sprite { name = "broken" });
        Sprite lit = new Sprite { name = "lit" };
        HighLight next = null;
        // The lights are built top down so each can name the next. The one at (-4, 8.5) comes
        // first with no next, then the one at (4, 5.5), which starts highlighted and points to it.
        for (int i = 1; i >= 0; i--)
        {
            GameObject light = Platform("Light", t, i == 0 ? 4 : -4, 5.5f + 3 * i);
            // The trigger, 4 by 1 and raised 0.25, covers from 0.25 below the centre to 0.75
            // above, 0.5 beyond the top of the 0.5 high solid box.
            Box(light, 4, 1, true, 0.25f);
            next = Add<HighLight>(light, "m_nextHighLight", next, "m_highLight", i == 0, "m_highLightSprite", lit, "m_normalLightSprite", s_sprite);
        }
        Add<ScrollingPlatform>(Platform("Scrolling", t, 0, 11.5f), "m_speed", 2f);
        Box(Make("Weapon", t, -4, 3.5f, "Weapon"), 0.6f, 0.6f, true);
        GameObject monster = Make("Monster", t, 4, 10.5f, "Enemy");
        Box(monster, 1, 1, true);
        Add<Monster>(monster);
        Platform("Platform", t, 4, 14.5f);
        Platform("Platform", t, 0, 17.5f);
        // The 2 high door box spans 17.75 to 19.75, its bottom level with the top of the platform
        // at 17.5.
        GameObject door = Make("Door", t, 0, 18.75f);
        Box(door, 1, 2, true);
        Add<Door>(door);
        string[] steps = { "Arrows or A D to run, Space to jump", "Hold F and let go to blink upward", "Take the gun, then W or Up to shoot" };
        // Instruction times pair by index with the three hidden labels: 1, 3 and 3.
        Add<Instruction>(Root("Instructions"), "m_instructionTimes", new[] { 1f, 3f, 3f },
            "m_instructionObjects", Array.ConvertAll(steps, s => Label(t, "Instruction", s, false).gameObject));
    }

    static void Climb(GameObject boss, bool subtitle)
    {
        LevelParts(Add<LevelController>(Root("Level")), boss, true);
        if (subtitle)
        {
            Add<Scene3Subtitle>(Root("Subtitle"), "textBox", Add<Text>(Root("Subtitle text")).gameObject);
        }
        // Steps from the end of generation to the boss arena, 30 below the boss.
        Transform arena = Root("Arena").transform;
        // Steps run from (-4, 42) up by 3 to (4, 57), alternating sides. The 16 wide arena sits at
        // 60, 3 above the last step.
        for (int i = 0; i < 6; i++)
        {
            Platform("Step", arena, i % 2 == 0 ? -4 : 4, BossHeight + 2 + 3 * i);
        }
        Platform("Arena", arena, 0, Arena, 16);
    }

    static void Ending()
    {
        GameObject button = Root("Victory button");
        Add<TextMeshProUGUI>(button, "text", "THE END - Victory");
        // The victory button starts inactive, with its own hidden pause menu and MenuScript. The
        // ending conversation plays at once and gets the button as its end object.
        GameObject pause = Make("Pause menu", button.transform);
        pause.SetActive(false);
        Add<MenuScript>(button, "pauseMenu", pause, "audioMixer", new AudioMixer { name = "Master" });
        button.SetActive(false);
        Talk(Root("Ending").transform, true, button, "The door opens onto the roof.", "I remember now. I am free.");
    }

    static void Endless()
    {
        // The batch that Continue makes after a boss (20 up, then 10 platforms at least 3 apart) reaches the next
        // boss height when the interval is at most 50. The next boss is then placed from where that batch ends, and
        // the batch after its fight starts one jump above its arena.
        EndlessLevelController level = Add<EndlessLevelController>(Root("Level"), "m_bossInterval", 50f, "m_minBossInterval", 30f,
            "m_bossObjects", new[] { s_endlessBoss, s_endlessSecondBoss });
        // No single boss is passed; the endless controller holds its two boss prefabs in
        // m_bossObjects.
        LevelParts(level, null, true);
    }
}
