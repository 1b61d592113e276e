/*
 * Drives a full two-player match through Host, the way a player would, and checks each rule by
 * what it leaves in the scene: velocities, animator flags, lives, kills, text, volume and the
 * printed spawn, destroy, sound and scene lines. Each test builds a fresh level with Host.Load or
 * Host.Match, then alternates typed commands ("press", "axis", "frames", "call", "set") with reads
 * of components found by name. Expected numbers assume each frame adds gravity of 9.81 times a
 * sixtieth of a second, as Physics2D.Step applies it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A two-player match: start, movement, throws, hits, deaths, generators, effects, the end, pause
/// and the camera.
/// </summary>
public class MatchTests {

    /// <summary>
    /// Found again on every read: each Host.Match rebuilds the scene, so a cached controller would
    /// belong to a removed object, and a removed object compares equal to null.
    /// </summary>
    static PlayerController Green { get { return Host.Get<PlayerController>("Green"); } }
    static PlayerController Red { get { return Host.Get<PlayerController>("Red"); } }

    [Fact]
    public void PlayersStayFrozenThroughTheWipeInThenPassThroughEachOther()
    {
        // Load alone, without Host.Match's 25 frames, so the opening wipe is still on.
        Host.Load("level1_2");
        Assert.Contains("spawn transitionBlock", Host.Run("frames 1"));
        Assert.False(Green.enabled);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, Green.GetComponent<Rigidbody2D>().constraints);
        Assert.False(Host.Get<PauseBehavior>("system").enabled);

        // 1 + 24 frames is the same 25 that Host.Match waits for the wipe to end.
        Assert.Contains("destroy transitionBlock", Host.Run("frames 24"));
        Assert.True(Green.enabled);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, Green.GetComponent<Rigidbody2D>().constraints);
        Assert.True(Host.Get<PauseBehavior>("system").enabled);

        // Red starts at x 8, so reaching past x 9 from x 6 means Green walked through Red rather
        // than stopping at contact.
        Green.transform.position = new Vector3(6, -3, 0);
        Host.Run("axis Horizontal1 1", "frames 30");
        Assert.True(Green.transform.position.x > 9);
    }

    [Fact]
    public void RunsAtTheStickSpeedThenSlowsByDeceleration()
    {
        Host.Match();
        Rigidbody2D body = Green.GetComponent<Rigidbody2D>();
        Host.Run("axis Horizontal1 0.5", "frames 1");
        // Half stick gives 4, so full stick runs at 8.
        Assert.Equal(4, body.velocity.x, 2);
        Assert.True(Green.GetComponent<Animator>().GetBool("startWalk"));
        Host.Run("axis Horizontal1 -1", "frames 2", "axis Horizontal1 0", "frames 1");
        // Two frames at full left stick reach -8; one frame with the stick released takes 40 per
        // second times a sixtieth off it.
        Assert.Equal(-8 + 40 / 60f, body.velocity.x, 2);
        Assert.True(Green.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void JumpsInTheLateWindowHopsShortOnReleaseAndDodgesWithAnEmptyHand()
    {
        Host.Match();
        Rigidbody2D body = Green.GetComponent<Rigidbody2D>();
        Assert.Contains("sound jump Green", Host.Run("press Joystick1Button0", "frames 1"));
        Assert.Equal(14, body.velocity.y, 2);
        Host.Run("release Joystick1Button0", "frames 1");
        // Three gravity steps of 9.81/60 are taken from the jump speed of 14, then releasing the
        // button halves what is left.
        Assert.Equal((14 - 3 * 9.81f / 60) / 2, body.velocity.y, 2);
        Assert.True(Green.GetComponent<Animator>().GetBool("inAir"));

        Host.Run("frames 60");
        // Placed high above the floor so the player has just left the ground; the jump three
        // frames later must still work.
        Green.transform.position = new Vector3(-8, 20, 0);
        Host.Run("frames 3", "press Joystick1Button0", "frames 1", "release Joystick1Button0");
        Assert.Equal(14, body.velocity.y, 2);
        Host.Run("frames 90");
        // After 90 frames of falling the speed is held at -20, and the jump below must not change
        // it.
        Assert.Equal(-20, body.velocity.y, 2);
        Host.Run("press Joystick1Button0", "frames 1", "release Joystick1Button0");
        Assert.Equal(-20, body.velocity.y, 2);

        Host.Run("press Joystick1Button2", "frames 1", "release Joystick1Button2", "axis Horizontal1 1", "axis Vertical1 1", "press Joystick1Button0", "frames 1");
        // The dodge moves 16 along the diagonal stick (1, 1), so its vertical part is 16/√2, about
        // 11.31.
        Assert.Equal(16 / Mathf.Sqrt(2), body.velocity.y, 2);
        Assert.True(Green.GetComponent<Animator>().GetBool("dodge"));
    }

    [Fact]
    public void ThrowsSideUpAndDownByStickOrKeepsTheSpearWhenTheSpaceIsFilled()
    {
        Host.Match();
        string thrown = Host.Run("press Joystick1Button2", "frames 10");
        Assert.Contains("sound throw Green", thrown);
        // Object.Instantiate prints the spawn position with two decimals, so this matches the
        // spear's exact starting point.
        Assert.Contains("spawn GreenWeapon -7.06 -3.12", thrown);
        Assert.Equal(20, Host.Get<Rigidbody2D>("GreenWeapon").velocity.x);
        Assert.False(Green.GetCarry());

        Host.Match();
        Host.Run("axis Vertical1 1", "press Joystick1Button2", "frames 10");
        Assert.True(Host.Get<Rigidbody2D>("GreenWeapon").velocity.y > 15);

        Host.Match();
        // Raised to y 3 so there is room below for a downward throw.
        Green.transform.position = new Vector3(-8, 3, 0);
        Host.Run("axis Vertical1 -1", "press Joystick1Button2", "frames 10");
        Assert.True(Host.Get<Rigidbody2D>("GreenWeapon").velocity.y < -15);

        Host.Match();
        // Near the left edge and facing left, the throw has no room: the spear is kept and picked
        // up again instead.
        Green.transform.position = new Vector3(-11.5f, -3, 0);
        Green.GetComponent<SpriteRenderer>().flipX = true;
        string blocked = Host.Run("press Joystick1Button2", "frames 10");
        Assert.DoesNotContain("spawn GreenWeapon", blocked);
        Assert.Contains("sound pickUp Green", blocked);
        Assert.True(Green.GetCarry());
    }

    [Fact]
    public void AFastSpearKillsForItsThrowerAndTheThrowerPicksItUp()
    {
        Host.Match();
        Host.Run("press Joystick1Button2", "frames 60");
        // Red starts with three lives, as the slowed spear below shows by leaving all three.
        Assert.Equal(2, Red.GetLives());
        Assert.Equal(1, Green.GetKills());
        Assert.True(Host.Get<Animator>("GreenWeapon").GetBool("deadly"));

        Host.Run("frames 30");
        Assert.False(Host.Get<Animator>("GreenWeapon").GetBool("deadly"));
        // Standing on the spear once it is no longer deadly picks it up and removes it within two
        // frames.
        Green.transform.position = GameObject.Find("GreenWeapon").transform.position;
        Assert.Contains("destroy GreenWeapon", Host.Run("frames 2"));
        Assert.True(Green.GetCarry());

        Host.Match();
        Host.Run("press Joystick1Button2", "frames 8");
        // Slowed to 5 before reaching Red, the spear is too slow to kill.
        Host.Get<Rigidbody2D>("GreenWeapon").velocity = new Vector2(5, 0);
        Host.Run("frames 240");
        Assert.Equal(3, Red.GetLives());
    }

    [Fact]
    public void ADeadPlayerRespawnsAtItsStartBlinkingAndIgnoresHitsMeanwhile()
    {
        Host.Match();
        Death death = Red.GetComponent<Death>();
        SpriteRenderer sprite = Red.GetComponent<SpriteRenderer>();
        Red.transform.position = new Vector3(0, -3, 0);
        death.Die(Green.gameObject);
        // Lives are shown as one "I" per life left.
        Assert.Equal("II", Host.Get<Text>("RedLives").text);
        Assert.Equal(1, Green.GetKills());
        Assert.NotNull(GameObject.Find("deathParticle"));
        Assert.False(sprite.enabled);
        Assert.False(Red.enabled);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, Red.GetComponent<Rigidbody2D>().constraints);
        Assert.Equal(8, Red.transform.position.x);

        // A second death while already dead costs no life.
        death.Die(Green.gameObject);
        Assert.Equal("II", Host.Get<Text>("RedLives").text);
        Assert.Contains("sound respawn Red", Host.Run("frames 95"));
        Assert.True(Red.enabled);
        Assert.True(sprite.enabled);
        Host.Run("frames 50");
        // Fifty frames after respawning the sprite is off: the player blinks while hits are
        // ignored.
        Assert.False(sprite.enabled);
        Assert.True(death.GetInvulnerable());
        Host.Run("frames 200");
        Assert.True(sprite.enabled);
        Assert.False(death.GetInvulnerable());
    }

    [Fact]
    public void ALitGeneratorBreaksTheThrownSpearOnTouch()
    {
        Host.Match();
        Host.Run("press Joystick1Button2", "frames 60");
        Green.transform.position = new Vector3(-10, -3, 0);
        Host.Run("frames 60");
        // After the throw and another 60 frames, Green still has no spear.
        Assert.False(Green.GetCarry());

        string broken = Host.Run("frames 70");
        Assert.Contains("sound spearReady GreenSpearGen", broken);
        Assert.Contains("spawn weaponBreak", broken);
        Assert.Contains("destroy GreenWeapon", broken);
        Assert.True(Green.GetCarry());
    }

    [Fact]
    public void AnEffectGoesOnceItsParticlesStop()
    {
        Host.Match();
        Red.GetComponent<Death>().Die(Green.gameObject);
        // The death particles last more than 25 frames but are gone by 35.
        Assert.DoesNotContain("destroy deathParticle", Host.Run("frames 25"));
        Assert.Contains("destroy deathParticle", Host.Run("frames 10"));
    }

    [Fact]
    public void TheLastSurvivorWinsAndJumpGoesBackToLevelSelect()
    {
        Host.Match();
        // Three deaths end Red's match; the 300-frame gaps let each of the first two deaths count.
        for (int i = 0; i < 3; i++)
        {
            Red.GetComponent<Death>().Die(Green.gameObject);
            if (i < 2) { Host.Run("frames 300"); }
        }
        Assert.Contains("sound fanfare system 0.50", Host.Run("frames 1"));
        Assert.Null(GameObject.Find("Red"));
        Assert.Equal(0, Host.Get<AudioSource>("musicManager").volume);

        Host.Run("frames 150");
        Assert.Null(Host.Get<Text>("RedLives"));
        Assert.Equal(252 / 255f, Host.Get<SpriteRenderer>("transitionBlock").color.g, 2);
        // Object.FindObjectsOfType lists active objects in creation order, so the result texts
        // come in a fixed order.
        string[] texts = Object.FindObjectsOfType<Text>().Select(text => text.text).ToArray();
        Assert.Equal(new[] { "Green Player Won!", "Green\nKills: 3", "Red\nKills: 0" }, texts);
        Assert.Equal(1, Host.Get<AudioSource>("musicManager").volume);
        Assert.Contains("scene level_select_2", Host.Run("press Joystick1Button0", "frames 1"));

        // The last two die together: the match still ends, and the second death completes.
        Host.Match();
        // Kept as references because once a player is out, GameObject.Find returns null and the
        // Green and Red properties would throw.
        GameObject green = Green.gameObject, red = Red.gameObject;
        for (int i = 0; i < 3; i++)
        {
            red.GetComponent<Death>().Die(green);
            green.GetComponent<Death>().Die(red);
            if (i < 2) { Host.Run("frames 300"); }
        }
        // SceneManager.Build prints "error no scene" for an unregistered name; none may appear
        // when both players die together.
        Assert.DoesNotContain("error", Host.Run("frames 1"));
        Assert.Null(GameObject.Find("Green"));
        Assert.Null(GameObject.Find("Red"));
    }

    [Fact]
    public void PauseStopsTheMatchStepsBackFromItsPanelsAndQuitsToLevelSelect()
    {
        Host.Match();
        // Each key is held for exactly one frame, so it counts as one press.
        Host.Run("press Escape", "frames 1", "release Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Green.enabled);
        Host.Run("call Controls", "press Escape", "frames 1", "release Escape");
        Assert.NotNull(GameObject.Find("pause"));
        Assert.Equal(0, Time.timeScale);

        Host.Run("call Options", "set musicSlider 0.2", "call MusicVolume", "press Escape", "frames 1", "release Escape");
        Assert.Equal(.2f, Host.Get<AudioSource>("musicManager").volume);
        // Stepping back out of the options panel moves the selection back to Resume.
        Assert.Equal("Resume", Host.Selected());
        // The start button closes the pause as Escape does.
        Host.Run("press JoystickButton7", "frames 1", "release JoystickButton7");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Green.enabled);

        Host.Run("press Escape", "frames 1", "release Escape", "call Resume");
        Assert.Equal(1, Time.timeScale);
        Host.Run("press Escape", "frames 1", "release Escape");
        Assert.Contains("scene level_select_2", Host.Run("call Quit", "frames 1"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheCameraEasesTowardsThePlayersInsideItsBounds()
    {
        Host.Match();
        Camera camera = Camera.main;
        Assert.Equal(0, camera.transform.position.x, 2);
        Assert.Equal(-1, camera.transform.position.y, 2);
        Assert.Equal(8, camera.orthographicSize, 2);

        Red.transform.position = new Vector3(-6, -3, 0);
        Host.Run("frames 1");
        Assert.Equal(7.7f, camera.orthographicSize, 2);
        // After one frame the camera has eased from x 0 towards the players: -36/77, about -0.47.
        Assert.Equal(-6 * 6 / 77f, camera.transform.position.x, 2);
    }
}
