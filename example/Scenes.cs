/*
 * Builds every scene in code and registers each builder under its name. The flow runs from title
 * to level_select_N to levelL_N, for N players from 2 to 4. Helpers make tagged objects,
 * colliders, the music object, menu buttons with their event system, hidden panels and volume
 * controls. Title, LevelSelectScene and Level assemble these and fill the fields each script
 * reads. Level builds the same arena for every level name and gathers every sound source into one
 * array for the pause menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes, built in code with the objects, tags and field values that the scripts look up, as
/// the editor's scene files would hold them. Clips and sprites are named placeholders.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Indexed by player number 0 to 3, so the four entries bound the player count. Register never
    /// asks for more than four players.
    /// </summary>
    static readonly string[] colors = { "Green", "Red", "Blue", "Purple" };
    /// <summary>
    /// Players 0 and 1 start at opposite ends, players 2 and 3 nearer the middle. Spear generators
    /// sit at 1.25 times these values (-10, 10, -5 and 5), inside the walls' inner faces at -12 and
    /// 12.
    /// </summary>
    static readonly float[] startX = { -8, 8, -4, 4 };
    static readonly AudioClip menuMusic = Clip("menuMusic"), levelMusic = Clip("levelMusic"), click = Clip("click");

    public static void Register()
    {
        SceneManager.Register("title", Title);
        for (int n = 2; n <= 4; n++)
        {
            // A copy is needed for each iteration. The lambdas capture variables, and every
            // iteration shares the single n, so without the copy every builder would run with 5,
            // the value n ends at.
            int players = n;
            SceneManager.Register("level_select_" + n, () => LevelSelectScene(players));
            // Three levels per player count, named for example level2_3 for level 2 with three
            // players. All three use the same Level(players) builder. With the title and three
            // level selects, this registers thirteen scenes.
            for (int level = 1; level <= 3; level++) { SceneManager.Register("level" + level + "_" + n, () => Level(players)); }
        }
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// inScene false is used for objects held in script fields rather than placed directly:
    /// weapons, effects, the transition block and the two match texts.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, bool inScene = true)
    {
        GameObject made = new GameObject(name, inScene) { tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static T Collider<T>(GameObject owner, float width, float height, bool isTrigger = false) where T : Collider2D, new()
    {
        T collider = owner.AddComponent<T>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = isTrigger;
        return collider;
    }

    static void Music(AudioClip clip)
    {
        GameObject music = Make("musicManager", "MusicManager");
        music.AddComponent<AudioSource>().clip = clip;
        music.AddComponent<MusicManager>();
    }

    /// <summary>
    /// Menu buttons that click when selected, and an event system that starts on the first.
    /// </summary>
    static GameObject[] Buttons(params string[] names)
    {
        GameObject[] buttons = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            buttons[i] = Make(names[i]);
            buttons[i].AddComponent<UISFX>().select = click;
        }
        GameObject events = Make("eventSystem");
        // buttons[0] becomes the first selection, so at least one name is needed. Otherwise this
        // read throws IndexOutOfRangeException.
        events.AddComponent<EventSystem>().firstSelectedGameObject = buttons[0];
        events.AddComponent<ControllerRefocus>();
        return buttons;
    }

    static GameObject Panel(string name)
    {
        GameObject panel = Make(name);
        // Panels start inactive. Application's frame loop skips behaviours on inactive objects
        // until a script activates them.
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The volume controls of an options panel, as UISceneBehavior and PauseBehavior hold them.
    /// </summary>
    static void Volumes(out Toggle musicToggle, out Toggle sfxToggle, out Slider musicSlider, out Slider sfxSlider)
    {
        musicToggle = Make("musicToggle").AddComponent<Toggle>();
        musicToggle.gameObject.AddComponent<UISFX>().select = click;
        sfxToggle = Make("sfxToggle").AddComponent<Toggle>();
        sfxToggle.gameObject.AddComponent<UISFX>().select = click;
        musicSlider = Make("musicSlider").AddComponent<Slider>();
        sfxSlider = Make("sfxSlider").AddComponent<Slider>();
    }

    static void Title()
    {
        Music(menuMusic);
        GameObject system = Make("system", "System");
        AudioSource source = system.AddComponent<AudioSource>();
        TitleScreen title = system.AddComponent<TitleScreen>();
        // These are the level-select names that Register creates for two, three and four players.
        title.twoPlayers = "level_select_2";
        title.threePlayers = "level_select_3";
        title.fourPlayers = "level_select_4";
        UISceneBehavior menu = system.AddComponent<UISceneBehavior>();
        menu.select = click;
        menu.sfxGenerators = new[] { source };
        Buttons("TwoPlayers", "ThreePlayers", "FourPlayers", "Options", "Quit");
        menu.options = Panel("options");
        Volumes(out menu.musicToggle, out menu.sfxToggle, out menu.musicSlider, out menu.sfxSlider);
    }

    static void LevelSelectScene(int players)
    {
        Music(menuMusic);
        GameObject system = Make("system", "System");
        system.AddComponent<AudioSource>();
        LevelSelect select = system.AddComponent<LevelSelect>();
        // Level names follow Register's pattern, so players 3 gives level1_3 to level3_3. exit
        // returns to the title.
        select.level1 = "level1_" + players;
        select.level2 = "level2_" + players;
        select.level3 = "level3_" + players;
        select.exit = "title";
        system.AddComponent<LevelSelectVolume>();
        Buttons("Level1", "Level2", "Level3");
    }

    /// <summary>
    /// One plain arena for every level: a floor, two walls and a platform, the players spread on
    /// the floor, each with a spear generator, the camera, the pause menu and the match's system.
    /// </summary>
    static void Level(int count)
    {
        Music(levelMusic);
        Camera camera = Make("mainCamera", "MainCamera").AddComponent<Camera>();
        FollowCamera follow = camera.gameObject.AddComponent<FollowCamera>();
        follow.minSize = 5;
        follow.maxSize = 8;
        follow.speed = 10;
        follow.leftBound = -6;
        follow.rightBound = 6;
        follow.upBound = 3;
        follow.downBound = -1;
        follow.players = new Transform[count];
        Make("gameCanvas", "GameCanvas").AddComponent<RectTransform>();
        // The floor is centred at y -4, 1 high and 25 wide, so its top is at -3.5 and it spans x
        // -12.5 to 12.5. The walls run from y -5 to 7. The platform's top is at -0.25, over x -3
        // to 3.
        Collider<BoxCollider2D>(Make("floor", "Ground", 0, -4), 25, 1);
        Collider<BoxCollider2D>(Make("leftWall", "Ground", -12.5f, 1), 1, 12);
        Collider<BoxCollider2D>(Make("rightWall", "Ground", 12.5f, 1), 1, 12);
        Collider<BoxCollider2D>(Make("platform", "Ground", 0, -.5f), 6, .5f);

        // Slot layout: 0 to count-1 hold the players' sources, count to 2·count-1 the generators',
        // and the last slot the system's. With three players there are seven slots: 0–2, 3–5 and
        // 6.
        AudioSource[] sfx = new AudioSource[count * 2 + 1];
        for (int i = 0; i < count; i++)
        {
            PlayerController player = Player(i);
            follow.players[i] = player.transform;
            sfx[i] = player.GetComponent<AudioSource>();

            // Generator names follow the colour, such as GreenSpearGen at x -10 for player 0,
            // placed at y -3 like the players.
            GameObject generator = Make(colors[i] + "SpearGen", "Untagged", startX[i] * 1.25f, -3);
            // Trigger only, so CollisionAnalysis never counts a generator as ground or as an
            // obstacle.
            Collider<BoxCollider2D>(generator, .5f, .5f, true);
            generator.AddComponent<Animator>();
            sfx[count + i] = generator.AddComponent<AudioSource>();
            SpearGenBehavior spearGen = generator.AddComponent<SpearGenBehavior>();
            spearGen.player = player.gameObject;
            spearGen.waitTime = 3;
            spearGen.generatedSpear = Clip("spearReady");
        }

        // Transition comes first, so that its Start has run when SystemManager's starts the wipe.
        GameObject system = Make("system", "System");
        Transition transition = system.AddComponent<Transition>();
        transition.speed = 4;
        transition.transitionBlock = Make("transitionBlock", "Untagged", 0, 0, false);
        transition.transitionBlock.AddComponent<SpriteRenderer>();
        SystemManager manager = system.AddComponent<SystemManager>();
        manager.transitionDelay = 2;
        manager.playerAmount = count.ToString();
        manager.fanfare = Clip("fanfare");
        manager.winnerText = Make("winnerText", "Untagged", 0, 2, false).AddComponent<Text>();
        manager.descriptText = Make("descriptText", "Untagged", -6, 0, false).AddComponent<Text>();
        PauseBehavior pause = system.AddComponent<PauseBehavior>();
        sfx[count * 2] = system.AddComponent<AudioSource>();

        Buttons("Resume", "Controls", "Options", "Quit");
        pause.pause = Panel("pause");
        pause.controls = Panel("controls");
        pause.options = Panel("options");
        Volumes(out pause.musicToggle, out pause.sfxToggle, out pause.musicSlider, out pause.sfxSlider);
        // The full array gives the pause menu every player, generator and system source.
        pause.sfxGenerators = sfx;
        pause.select = click;
    }

    /// <summary>
    /// Player i: keys Joystick{i+1}Button0 to jump and Joystick{i+1}Button2 to throw, axes
    /// Horizontal{i+1} and Vertical{i+1}; its weapon, effects and lives text.
    /// </summary>
    static PlayerController Player(int i)
    {
        string color = colors[i];
        GameObject player = Make(color, "Player", startX[i], -3);
        player.AddComponent<Rigidbody2D>().gravityScale = 3;
        // This must be a PolygonCollider2D, because CollisionAnalysis.IsGroundDown takes the foot
        // strip from that component's bounds.
        Collider<PolygonCollider2D>(player, .75f, 1);
        player.AddComponent<SpriteRenderer>();
        Animator animator = player.AddComponent<Animator>();
        // Each trigger calls the named method on the player's behaviours 0.1 seconds after
        // SetTrigger, through the Animator's own coroutine. A trigger not bound here does nothing.
        animator.events["throwSide"] = "SideThrow";
        animator.events["throwUp"] = "UpThrow";
        animator.events["throwDown"] = "DownThrow";
        player.AddComponent<AnimationBehavior>();
        player.AddComponent<AudioSource>();
        AudioBehavior audio = player.AddComponent<AudioBehavior>();
        audio.jump = Clip("jump");
        audio.throwWeapon = Clip("throw");
        audio.die = Clip("die");
        audio.respawn = Clip("respawn");
        audio.pickUp = Clip("pickUp");
        player.AddComponent<CollisionAnalysis>();
        ControlManager controls = player.AddComponent<ControlManager>();
        controls.playerColor = color;
        controls.horizontalAxis = "Horizontal" + (i + 1);
        controls.verticalAxis = "Vertical" + (i + 1);
        // For i from 0 to 3 this gives Joystick1Button0 to Joystick4Button0, all of which are in
        // KeyCode. A name outside the enum would throw ArgumentException.
        controls.jumpButton = System.Enum.Parse<KeyCode>("Joystick" + (i + 1) + "Button0");
        controls.shootButton = System.Enum.Parse<KeyCode>("Joystick" + (i + 1) + "Button2");

        PlayerController controller = player.AddComponent<PlayerController>();
        controller.maxHorizontalSpeed = 8;
        controller.jumpSpeed = 14;
        controller.deceleration = 40;
        controller.dodgeSpeed = 16;
        controller.terminalVelocity = 20;
        controller.throwSpeed = 20;
        controller.maxJumpDelay = 6;
        controller.lives = 3;
        controller.weaponBreak = Effect("weaponBreak");

        // The weapon's tag is its colour plus Weapon, for example GreenWeapon. It is made outside
        // the scene and kept in controller.weapon.
        GameObject weapon = Make(color + "Weapon", color + "Weapon", 0, 0, false);
        weapon.AddComponent<Rigidbody2D>();
        Collider<BoxCollider2D>(weapon, .75f, .25f);
        // Two boxes of the same size. CollisionAnalysis's probes ignore this trigger copy, while
        // the solid one counts as occupying space.
        Collider<BoxCollider2D>(weapon, .75f, .25f, true);
        weapon.AddComponent<SpriteRenderer>();
        weapon.AddComponent<Animator>();
        weapon.AddComponent<WeaponBehavior>().killVelocity = 10;
        controller.weapon = weapon;

        Death death = player.AddComponent<Death>();
        death.deathParticle = Effect("deathParticle");
        death.invulnerabilityPeriod = 2;
        death.flashingFrequency = 4;
        death.respawnDelay = 1.5f;
        death.lives = Make(color + "Lives", "Untagged", startX[i], 4).AddComponent<Text>();
        death.lives.text = "III";
        return controller;
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Make(name, "Untagged", 0, 0, false);
        // isPlaying stays true for 0.5 seconds of game time from its first check.
        effect.AddComponent<ParticleSystem>().duration = .5f;
        effect.AddComponent<ParticleDestroy>();
        return effect;
    }
}
