/*
 * Builds the example level and drives it frame by frame: Engine.Frame is handed the keys that are
 * down in that frame, and Engine.Trigger and Engine.Collide send contact messages between named
 * objects. Each test then checks the text from Program.Screen, Time.timeScale, positions,
 * velocities and which objects are still in Engine.objects. Input and Time are static, so key
 * state and timeScale carry from one frame to the next within a test. The helpers below build
 * larger inputs, such as a full throw, out of these single frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds the level as the example does, then drives it with frames, keys and contacts.
/// </summary>
public class LevelTests
{
    private readonly MenuObject menuObject;
    private readonly GameObject player;

    /// <summary>
    /// xUnit makes a new instance for each Fact, so every test starts from a newly built Level
    /// followed by one empty frame. The menu component and the player are looked up once here and
    /// reused.
    /// </summary>
    public LevelTests()
    {
        new Level();
        Frame();
        menuObject = Level.Find("HeldItem").GetComponent<MenuObject>();
        player = Level.Find("Player");
    }

    /// <summary>
    /// Each call is one frame: only the listed keys count as down in it.
    /// </summary>
    private static void Frame(params KeyCode[] keys)
    {
        Engine.Frame(keys);
    }

    /// <summary>
    /// Each key down for one frame, then released for one.
    /// </summary>
    private static void Press(params KeyCode[] keys)
    {
        // The empty frame after each key releases it. As a result, Press(KeyCode.E, KeyCode.E)
        // gives two separate presses rather than one held key.
        foreach (KeyCode key in keys)
        {
            Frame(key);
            Frame();
        }
    }

    /// <summary>
    /// The object named by trigger receives OnTriggerEnter2D with other as the one entering. Tests
    /// use this to put items in the player's reach or to put Ground under Foot.
    /// </summary>
    private static void Enter(string trigger, string other)
    {
        Engine.Trigger("OnTriggerEnter2D", Level.Find(trigger), Level.Find(other));
    }

    /// <summary>
    /// Looks up by name in Engine.objects, so it turns false once an object leaves that list, as
    /// the thrown items do in the tests below.
    /// </summary>
    private static bool Exists(string name)
    {
        return Engine.objects.Any(o => o.name == name);
    }

    /// <summary>
    /// Throws the held item at (x, y) and gives the thrown object.
    /// </summary>
    private static GameObject Throw(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        // F is held alone for one frame and then together with Mouse0, so the click comes on a
        // frame in which F is already down. The empty frame after that releases both keys.
        Frame(KeyCode.F);
        Frame(KeyCode.F, KeyCode.Mouse0);
        Frame();
        // Takes the most recently listed clone as the thrown object.
        return Engine.objects.Last(o => o.name.EndsWith("(Clone)"));
    }

    /// <summary>
    /// The rope must run from 0.5 to 3 below the block's position; for example, a block at (5, 2,
    /// 0) gives a start of (5, 1.5, 0) and an end of (5, -1, 0). Every child of the block must be
    /// active and the pad must be gone.
    /// </summary>
    private static void AssertRopeDropped(GameObject block, GameObject pad)
    {
        Actions actions = Level.Find("Player").GetComponent<Actions>();
        Assert.True(actions.ropeRenderer.enabled);
        Assert.Same(block.GetComponentInChildren<Animator>(), actions.ropeAnimator);
        Assert.Contains("down", actions.ropeAnimator.triggers);
        Assert.Equal(block.transform.position + new Vector3(0, -0.5f, 0), actions.startRope);
        Assert.Equal(block.transform.position + new Vector3(0, -3, 0), actions.endRope);
        Assert.All(Engine.objects.Where(o => o.transform.parent == block.transform), o => Assert.True(o.active));
        Assert.DoesNotContain(pad, Engine.objects);
    }

    [Fact]
    public void MenuListsTheFittingActionsAndRunsTheChosenOne()
    {
        // With two entries, the rows sit 25 apart around 0, at 12.5 and -12.5. The -100 row shows
        // the held item, which starts as the gamepad.
        Enter("Player", "Flag");
        Enter("Player", "Rock");
        Press(KeyCode.E);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("screen:\n  12.5: \"Put it down\" [Cursor]\n  -12.5: \"Read the flag\"\n  -100: [Gamepad]", Program.Screen());
        // Space runs the row under the cursor, here "Put it down". That drops the pad at the
        // hand's spot and unfreezes time.
        Press(KeyCode.Space);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("screen:", Program.Screen());
        Assert.Equal(new Vector3(0.5f, 0, 0), Level.Find("Pad(Clone)").transform.position);
        Assert.False(Exists("New Game Object"));
    }

    [Fact]
    public void MenuCursorStopsAtTheEndsAndEscapeCloses()
    {
        // A empties the hand first, so neither "Put it down" nor the -100 held-item row appears.
        Press(KeyCode.A);
        Enter("Player", "Flag");
        Enter("Player", "Rock");
        Enter("Player", "Star");
        // With three rows at 25, 0 and -25, UpArrow on the top row leaves the cursor where it is.
        Press(KeyCode.E, KeyCode.UpArrow);
        Assert.Equal("screen:\n  25: \"Pick up the star\" [Cursor]\n  0: \"Pick up the rock\"\n  -25: \"Read the flag\"", Program.Screen());
        // S and DownArrow both move down: three moves from the top of three rows stop at the
        // bottom. Z then moves up one row.
        Press(KeyCode.S, KeyCode.DownArrow, KeyCode.S);
        Assert.Equal("screen:\n  25: \"Pick up the star\"\n  0: \"Pick up the rock\"\n  -25: \"Read the flag\" [Cursor]", Program.Screen());
        Press(KeyCode.Z);
        Assert.Contains("0: \"Pick up the rock\" [Cursor]", Program.Screen());
        Press(KeyCode.Escape);
        Assert.Equal("screen:", Program.Screen());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NoMenuForAnEmptyListOrWhileClimbing()
    {
        // With nothing in reach, E opens no menu.
        Press(KeyCode.A, KeyCode.E);
        Assert.Equal("screen:", Program.Screen());
        Enter("Player", "Flag");
        // Even with the flag in reach, climbing keeps E from opening the menu and time stays
        // unfrozen.
        player.GetComponent<Mvt>().climbing = true;
        Press(KeyCode.E);
        Assert.Equal("screen:", Program.Screen());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ReachKeepsWhatIsInTheTriggerByTag()
    {
        Press(KeyCode.A);
        // Ground is entered but must not be listed.
        foreach (string name in new[] { "Rock", "Flower", "PokeEmpty", "Star", "Ground" })
        {
            Enter("Player", name);
        }
        // Star leaves again, so it must not be listed either. The order on screen differs from the
        // order of entry, so the test also pins that ordering.
        Engine.Trigger("OnTriggerExit2D", player, Level.Find("Star"));
        Press(KeyCode.E);
        Assert.Equal("screen:\n  25: \"Pick up the rock\" [Cursor]\n  0: \"Pick up the empty ball\"\n  -25: \"Pick up the flower\"", Program.Screen());
    }

    [Fact]
    public void DialogueShowsOneLineAtATimeWithTimeFrozen()
    {
        Enter("Player", "Flag");
        // E opens the menu, DownArrow moves from "Put it down" to "Read the flag", and E chooses
        // it.
        Press(KeyCode.E, KeyCode.DownArrow, KeyCode.E);
        Assert.Equal("screen:\n  0: \"Goal: the castle to the right.\"\n  -100: [Gamepad]", Program.Screen());
        Assert.Equal(0, Time.timeScale);
        // Space moves to the next line. After the last line, E closes the dialogue and time
        // resumes.
        Press(KeyCode.Space);
        Assert.Equal("screen:\n  0: \"Mind the monster on the way.\"\n  -100: [Gamepad]", Program.Screen());
        Assert.Equal(0, Time.timeScale);
        Press(KeyCode.E);
        Assert.Equal("screen:\n  -100: [Gamepad]", Program.Screen());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SelectingPutsTheOldItemDownAndAEmptiesTheHand()
    {
        // Selecting a new item while the gamepad is held drops the pad at the hand, (0.5, 0, 0).
        menuObject.SelectItem((int)Items.item.Flower);
        Assert.Equal(new Vector3(0.5f, 0, 0), Level.Find("Pad(Clone)").transform.position);
        Assert.Equal("screen:\n  -100: [Flower]", Program.Screen());
        // Once A empties the hand, the single remaining entry sits at 0.
        Press(KeyCode.A);
        Enter("Player", "Rock");
        Press(KeyCode.E);
        Assert.Equal("screen:\n  0: \"Pick up the rock\" [Cursor]", Program.Screen());
    }

    [Fact]
    public void ThrowingBehindTurnsThePlayerAndLaunchesFromTheHand()
    {
        // While F is held alone, the aim cursor follows the mouse. After release it is parked at
        // (-200, -200), off screen.
        Input.mousePosition = new Vector3(-4, 1, 0);
        Frame(KeyCode.F);
        Assert.Equal(new Vector3(-4, 1, 0), Level.Find("AimCursor").transform.position);
        Frame();
        Assert.Equal(new Vector3(-200, -200, 0), Level.Find("AimCursor").transform.position);
        GameObject pad = Throw(-4, 1);
        // The pad appears where the hand stood, (0.5, 0, 0), before the player turned. The hand
        // then moves to (-0.5, 0, 0).
        Assert.Equal(new Vector3(0.5f, 0, 0), pad.transform.position);
        Assert.Equal(new Vector3(-0.5f, 0, 0), Level.Find("Hand").transform.position);
        // (-8.75, 2.5) equals 2.5 times the aim point (-4, 1) minus the turned hand (-0.5, 0),
        // which is (-3.5, 1).
        Assert.Equal(new Vector2(-8.75f, 2.5f), pad.GetComponent<Rigidbody2D>().velocity);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(player.GetComponent<Mvt>().isFlip);
        Assert.Contains("startThrowing", player.GetComponent<Animator>().triggers);
        Assert.False(Exists("New Game Object"));
        Assert.Equal("screen:", Program.Screen());
        menuObject.SelectItem((int)Items.item.Rock);
        // Aiming to the right afterwards turns the player back and returns the hand to x = 0.5.
        Throw(4, 0);
        Assert.Equal(new Vector3(0.5f, 0, 0), Level.Find("Hand").transform.position);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void ThrownItemsChangeTheMonster()
    {
        GameObject goomba = Level.Find("Goomba");
        List<GameObject> thrown = new List<GameObject>();
        // Four items hit the monster one after another. Their combined result is checked only
        // after all of them, and every thrown object must be gone.
        foreach (Items.item item in new[] { Items.item.Flower, Items.item.Gamepad, Items.item.Shroom, Items.item.Star })
        {
            menuObject.SelectItem((int)item);
            thrown.Add(Throw(12, 0));
            Engine.Collide(thrown.Last(), goomba);
        }
        Frame();
        Assert.Equal(new Dictionary<string, bool> { ["onFire"] = true, ["tiedUp"] = true }, goomba.GetComponent<Animator>().bools);
        Assert.Equal(new Vector3(2, 2, 2), goomba.transform.localScale);
        Assert.DoesNotContain(Engine.objects, thrown.Contains);
        menuObject.SelectItem((int)Items.item.Rock);
        // A rock then kills the monster and leaves a DeadGoomba clone.
        Engine.Collide(Throw(12, 0), goomba);
        Frame();
        Assert.False(Exists("Goomba"));
        Assert.Equal(new Vector3(12, 0, 0), Level.Find("DeadGoomba(Clone)").transform.position);
    }

    [Fact]
    public void CapturedMonsterComesOutOfTheThrownFullBall()
    {
        menuObject.SelectItem((int)Items.item.PokeEmpty);
        // An empty ball that hits the monster removes it and turns the thrown clone itself into a
        // full ball, by both tag and sprite.
        Engine.Collide(Throw(12, 0), Level.Find("Goomba"));
        Frame();
        Assert.False(Exists("Goomba"));
        GameObject full = Level.Find("PokeEmpty(Clone)");
        Assert.Equal("PokeFull", full.tag);
        Assert.Equal("PokeFull", full.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector3(12, 0, 0), full.transform.position);
        menuObject.SelectItem((int)Items.item.PokeFull);
        GameObject ball = Throw(3, 0);
        // Thrown again, the full ball releases an active monster clone where it hit the ground and
        // then disappears. Its transform is still read after its removal from the list.
        Engine.Collide(ball, Level.Find("Ground"));
        Frame();
        Assert.DoesNotContain(ball, Engine.objects);
        GameObject monster = Level.Find("Goomba(Clone)");
        Assert.True(monster.active);
        Assert.Equal(ball.transform.position, monster.transform.position);
    }

    [Fact]
    public void FullBallThatHitsThePlayerStaysShut()
    {
        menuObject.SelectItem((int)Items.item.PokeFull);
        GameObject ball = Throw(3, 0);
        // Hitting the player, unlike the ground, neither opens the ball nor releases a monster.
        Engine.Collide(ball, player);
        Frame();
        Assert.Contains(ball, Engine.objects);
        Assert.False(Exists("Goomba(Clone)"));
    }

    [Fact]
    public void BreakableBlockTakesARopeAndBreaksIntoTwoRocks()
    {
        GameObject block = Level.Find("Block");
        GameObject pad = Throw(5, 2);
        // The pad first fixes a rope to the block.
        Engine.Collide(pad, block);
        Frame();
        AssertRopeDropped(block, pad);
        menuObject.SelectItem((int)Items.item.Rock);
        GameObject rock = Throw(5, 2);
        // A rock then breaks the block. Two rocks replace it, one unit apart, at x 4.5 and 5.5, in
        // that order.
        Engine.Collide(rock, block);
        Frame();
        Assert.DoesNotContain(Engine.objects, o => o == block || o == rock);
        Assert.Equal(new[] { new Vector3(4.5f, 2, 0), new Vector3(5.5f, 2, 0) },
            Engine.objects.Where(o => o.name == "Rock(Clone)").Select(o => o.transform.position));
    }

    [Fact]
    public void PadOnABlockThatIsNotGrappleableChangesNothing()
    {
        // With grappleable set to false, the pad stays and no rope animator is assigned.
        Engine.Set(Level.Find("Block").GetComponent<BreakableBlock>(), "grappleable", false);
        GameObject pad = Throw(5, 2);
        Engine.Collide(pad, Level.Find("Block"));
        Frame();
        Assert.Contains(pad, Engine.objects);
        Assert.Null(player.GetComponent<Actions>().ropeAnimator);
    }

    [Fact]
    public void ItemBlockGivesItsShroomOnlyOnceAndTakesARope()
    {
        GameObject block = Level.Find("ItemBlock");
        GameObject pad = Throw(7, 2);
        Engine.Collide(pad, block);
        Frame();
        AssertRopeDropped(block, pad);
        menuObject.SelectItem((int)Items.item.Rock);
        // The first rock spawns a shroom 1.3 above the point, at (7, 3.3, 0), moving up at (0, 1).
        // The block shows its Used sprite and the rock is consumed.
        Engine.Collide(Throw(7, 2), block);
        Frame();
        GameObject shroom = Level.Find("Shroom(Clone)");
        Assert.Equal(new Vector3(7, 2 + 1.3f, 0), shroom.transform.position);
        Assert.Equal(new Vector2(0, 1), shroom.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("Used", block.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Exists("Rock(Clone)"));
        menuObject.SelectItem((int)Items.item.Rock);
        // A second rock is not consumed, and there is still exactly one shroom.
        GameObject second = Throw(7, 2);
        Engine.Collide(second, block);
        Frame();
        Assert.Contains(second, Engine.objects);
        Assert.Single(Engine.objects, o => o.name == "Shroom(Clone)");
    }

    [Fact]
    public void GrappleBoxTakesARopeFromAPadInItsTrigger()
    {
        GameObject box = Level.Find("GrappleBox");
        GameObject pad = Throw(9, 3);
        // The box receives the pad as a trigger contact, not as a collision.
        Engine.Trigger("OnTriggerEnter2D", box, pad);
        Frame();
        AssertRopeDropped(box, pad);
    }

    [Fact]
    public void FootAllowsJumpingAndOnlyAHardLandingKills()
    {
        Mvt mvt = player.GetComponent<Mvt>();
        // isJumping is set first so that the landing can be seen clearing it.
        mvt.anim.SetBool("isJumping", true);
        Engine.Trigger("OnTriggerExit2D", Level.Find("Foot"), Level.Find("Ground"));
        Assert.False(mvt.isJumpPossible);
        // Landing at -20 is survived but -30 kills, so the limit lies somewhere between these
        // speeds. Death deactivates the player and plays the LegBreak clip.
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -20);
        Enter("Foot", "Ground");
        Assert.True(mvt.isJumpPossible);
        Assert.False(mvt.anim.bools["isJumping"]);
        Assert.True(player.active);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
        Enter("Foot", "Ground");
        Assert.False(player.active);
        Assert.Equal("LegBreak", player.GetComponent<AudioSource>().clip.name);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void PickingUpDestroysAtOnceAndBurningTakesFourSecondsEvenWhileFrozen()
    {
        Press(KeyCode.A);
        Enter("Player", "Flower");
        Enter("Player", "Bush");
        // With the hand emptied, E opens the menu and E picks up the flower, which is gone at
        // once.
        Press(KeyCode.E, KeyCode.E);
        Assert.False(Exists("Flower"));
        // This opens the menu, moves to the bush entry, chooses it, and presses E once more, after
        // which time is frozen.
        Press(KeyCode.E, KeyCode.DownArrow, KeyCode.E, KeyCode.E);
        Assert.Equal(0, Time.timeScale);
        // Burning lasts 4 s, which is 240 frames at 60 per second. It counts even with timeScale
        // at 0, so after 230 frames the bush and fire remain, and after 10 more both are gone.
        for (int i = 0; i < 230; i++)
        {
            Frame();
        }
        Assert.True(Exists("Bush") && Exists("Fire(Clone)"));
        for (int i = 0; i < 10; i++)
        {
            Frame();
        }
        Assert.False(Exists("Bush") || Exists("Fire(Clone)"));
    }
}
