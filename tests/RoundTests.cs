/*
 * Starts rounds through Play's shortcuts, mostly with no spawned junk, so that junk can be placed
 * by hand before a player's nozzle. Time is then stepped to check round setup, moving, suction,
 * holding and shooting metal junk, hits between players, the clock and the scoreboard. Drawn texts
 * and textures, played sounds and the vibration values read back from the gamepad stub are what
 * get checked. Junk and players are found by their object names.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class RoundTests
{
    static string Clock
    {
        // The clock is the first drawn text containing a colon, such as 02:00.
        get { return Play.Texts.First(t => t.Contains(":")); }
    }

    [Fact]
    public void RoundStartSpreadsJunkOverTheFloorAndPlacesTheJoinedPlayers()
    {
        // Garage with pad 3 joined and the default 200 junk, one frame into the round.
        Play.InLevel(2, 3).Do("wait 0.02");

        // Level 3 is the default saved quality 4 minus one, as set at boot.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Bounds floor = GameObject.Find("Floor3").GetComponent<Renderer>().bounds;
        // Players may already have eaten some junk, so the items found plus both scores must make
        // 200.
        int eaten = Play.Player(1).Score + Play.Player(3).Score, found = 0;
        for (int id = 0; id < 200; id++)
        {
            GameObject item = GameObject.Find("JunkItem" + id);
            if (item == null) continue;
            found++;
            Vector3 offset = item.transform.position - floor.center;
            // Each item lies at least 0.6 inside the floor's edges in x and z, at height 0.1.
            Assert.True(System.Math.Abs(offset.x) <= floor.size.x / 2 - 0.6f && System.Math.Abs(offset.z) <= floor.size.z / 2 - 0.6f);
            Assert.Equal(0.1f, item.transform.position.y, 4);
        }
        Assert.Equal(200, found + eaten);
        // The first item's type is one of 1, 4 and 9, the three junk prefabs this level spawns.
        Assert.Contains(GameObject.Find("JunkItem0").GetComponent<Junk>().Type, new[] { 1, 4, 9 });

        // Spawn spots are fixed per player, with player 3 turned about 36.4 degrees. Pad 2 never
        // joined, so there is no Player2.
        Assert.True(Play.Distance(new Vector3(5.130149f, 0f, 13.33489f), Play.Player(1).transform.position) < 0.001f);
        Assert.True(Play.Distance(new Vector3(4.817441f, 0f, 8.02235f), Play.Player(3).transform.position) < 0.001f);
        Assert.Equal(36.37514f, Play.Player(3).transform.eulerAngles.y, 2);
        Assert.Null(GameObject.Find("Player2"));
        // Player 3's vacuum body wears the material named for its slot.
        Assert.Equal("Player3Body", Play.Player(3).VacuumCleaner.transform.Find("Body").GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void EachJoinedPlayerHasAHudBoxWithItsOwnScoreAndMustJoinAgainForTheNextRound()
    {
        Play play = Play.InRound(0, 0, 2, 3, 4);
        // FakeScore is the number each HUD box shows, drawn in black. Here the four boxes show 11
        // to 14.
        for (int id = 1; id <= 4; id++) Play.Player(id).FakeScore = 10 + id;
        play.Do("wait 0.02");

        for (int id = 1; id <= 4; id++) Assert.Contains(Host.Drawn, d => d.Text == (10 + id).ToString() && d.Color == Color.black);
        // Joins are cleared once the round starts, so every pad must join again for the next one.
        for (int pad = 2; pad <= 4; pad++) Assert.Equal(0, PlayerPrefs.GetInt("Player" + pad + "Joined"));
    }

    [Fact]
    public void AMissingPlayerOrJunkPrefabStopsTheRoundStartWithItsPath()
    {
        Play play = Play.InLevel(0, 2);
        // A null asset under the player prefab path makes the round start throw, and the message
        // names Resources/Players/Model1.
        Host.AddAsset("Players/Model1", null);
        UnityException error = Assert.Throws<UnityException>(() => play.Do("wait 0.02"));
        Assert.Contains("Resources/Players/Model1", error.Message);

        play = Play.InLevel(0, 2);
        foreach (int type in new[] { 1, 4, 9 }) Host.AddAsset("Junk/junkType" + type, null);
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        // Debug.Log writes to the console, so Console.Out is swapped for a StringWriter. The
        // finally block puts it back even when the assertion fails.
        System.Console.SetOut(log);
        try
        {
            Assert.Throws<UnityException>(() => play.Do("wait 0.02"));
        }
        finally
        {
            System.Console.SetOut(console);
        }
        // The log starts with the path of one of the three missing junk prefabs.
        Assert.Matches("^Junk/junkType[149]", log.ToString());
    }

    [Fact]
    public void SticksAimAndMoveAndTheKitchenSwapsTheAxes()
    {
        Play play = Play.InRound(0, 0, 2);
        Transform player = Play.Player(1).transform;
        Vector3 start = player.position;
        // In the living room, the left stick at x 1 moves the player 2 units a second along -x and
        // turns it to 270 degrees.
        play.Do("stick 1 left 1 0", "wait 1");
        Assert.True(Play.Distance(start + new Vector3(-2f, 0f, 0f), player.position) < 0.05f);
        Assert.Equal(270f, player.eulerAngles.y, 0);

        play.Do("stick 1 left 0 0", "stick 1 right 0 1", "wait 0.02");
        start = player.position;
        // The right stick alone turns the player to 180 degrees without moving it.
        play.Do("wait 2");
        Assert.Equal(start, player.position);
        Assert.Equal(180f, player.eulerAngles.y, 0);

        play = Play.InRound(1, 0, 2);
        player = Play.Player(1).transform;
        start = player.position;
        // In the kitchen the same stick moves along -z and faces 180 degrees, so the axes are
        // swapped.
        play.Do("stick 1 left 1 0", "wait 1");
        Assert.True(Play.Distance(start + new Vector3(0f, 0f, -2f), player.position) < 0.05f);
        Assert.Equal(180f, player.eulerAngles.y, 0);
    }

    [Fact]
    public void TheZonePullsJunkIntoTheNozzleForAPointAndABubble()
    {
        Play play = Play.InRound(0, 0, 2);
        Player player = Play.Player(1);
        // This far item keeps the round from ending when the nearby item, the only other one, is
        // eaten.
        Play.Junk(0, 1, new Vector3(0f, 0.1f, -3f));
        Play.Junk(0, 0, Play.InFront(player, 0.9f));
        play.Do("wait 0.3");

        Assert.Null(GameObject.Find("JunkItem0"));
        // Score rises at once, while FakeScore stays 0 and a green-tinted bubble appears. A second
        // later FakeScore catches up, and the HUD draws 1 in green.
        Assert.Equal(1, player.Score);
        Assert.Equal(0, player.FakeScore);
        Assert.Contains(Host.Drawn, d => d.Texture == "hud/bubble" && d.Color == new Color(180f / 255, 210f / 255, 69f / 255));

        play.Do("wait 1");
        Assert.Equal(1, player.FakeScore);
        Assert.Contains(Host.Drawn, d => d.Text == "1" && d.Color == Color.green);
    }

    [Fact]
    public void TheNozzleHoldsMetalJunkOrAPlayerAndRBShootsItForward()
    {
        Play play = Play.InRound(0, 0, 2);
        Player shooter = Play.Player(1);
        // Type 1 junk 0.3 ahead sticks in the nozzle: it is moved under GarbageHolder and the
        // stuck sound plays.
        GameObject metal = Play.Junk(1, 0, Play.InFront(shooter, 0.3f));
        play.Do("wait 0.1");
        Assert.Same(metal, shooter.StuckingJunk);
        Assert.Equal("GarbageHolder", metal.transform.parent.name);
        Assert.Contains(Host.Played, s => s.Clip == "Sounds/stuck");

        play.Do("press 1 RB");
        Vector3 forward = shooter.VacuumCleaner.transform.forward, velocity = metal.GetComponent<Rigidbody>().velocity;
        Assert.False(shooter.IsCurrentlyStuck);
        Assert.Null(metal.transform.parent);
        // The shot leaves along the vacuum's forward at speed 10 with 1 added upward.
        Assert.True(Play.Distance(forward * 10f + new Vector3(0f, 1f, 0f), velocity) < 0.01f);
        Assert.Contains(Host.Played, s => s.Clip == "Sounds/shoot");

        GameObject second = Play.Junk(4, 1, Play.InFront(shooter, 0.3f));
        // For 1.5 seconds after a shot, the nozzle takes nothing. Moved out and back in after 2
        // seconds in all, the item is taken.
        play.Do("wait 1.5");
        Assert.False(shooter.IsCurrentlyStuck);
        second.transform.position = Play.InFront(shooter, 3f);
        play.Do("wait 0.5");
        second.transform.position = Play.InFront(shooter, 0.3f);
        play.Do("wait 0.02");
        Assert.Same(second, shooter.StuckingJunk);
        play.Do("press 1 RB", "wait 2");

        Player other = Play.Player(2);
        other.transform.position = Play.InFront(shooter, 1f);
        play.Do("wait 0.02");
        // Each player may face the other, so whichever nozzle took the other player counts as the
        // holder.
        Player holder = shooter.IsCurrentlyStuck ? shooter : other, held = holder == shooter ? other : shooter;
        Assert.Same(held.gameObject, holder.StuckingJunk);
        Assert.Equal("GarbageHolder", held.transform.parent.name);
        Assert.True(Play.Distance(held.transform.position, Play.InFront(holder, 0f)) < 0.2f);
        // The held player sits within 0.2 of the holder's nozzle, and its movement is disabled.
        Assert.False(held.GetComponent<PlayerMove>().Enabled);

        // The holder's RB frees the held player, enables its movement again and launches it faster
        // than 9.
        play.Do("press " + (holder == shooter ? 1 : 2) + " RB");
        Assert.Null(held.transform.parent);
        Assert.True(held.GetComponent<PlayerMove>().Enabled);
        Assert.True(held.GetComponent<Rigidbody>().velocity.magnitude > 9f);
    }

    [Fact]
    public void AFullNozzleNeitherEatsNorPullsNorTakesMoreAndTakingHeldMetalFreesItsHolder()
    {
        Play play = Play.InRound(0, 0, 2);
        Player first = Play.Player(1), second = Play.Player(2);
        GameObject metal = Play.Junk(1, 0, Play.InFront(second, 0.1f));
        play.Do("wait 0.1");
        Assert.Same(metal, second.StuckingJunk);

        metal.transform.position = Play.InFront(first, 0.1f);
        play.Do("wait 0.02");
        // Moving held metal into player 1's nozzle hands it over and frees player 2.
        Assert.Same(metal, first.StuckingJunk);
        Assert.False(second.IsCurrentlyStuck);

        Play.Junk(4, 1, Play.InFront(first, 0.1f));
        Play.Junk(0, 2, Play.InFront(first, 0.1f));
        Transform pulled = Play.Junk(0, 3, Play.InFront(first, 0.9f)).transform;
        Vector3 start = pulled.position;
        // With player 1's nozzle full, a second metal item and an edible item at the nozzle are
        // not taken, and the item at 0.9 is not pulled.
        play.Do("wait 0.3");
        Assert.Same(metal, first.StuckingJunk);
        Assert.Equal(0, first.Score);
        Assert.Equal(start, pulled.position);
    }

    [Fact]
    public void FastMetalJunkFromAnotherPlayerCostsPointsEjectsJunkAndRumbles()
    {
        Play play = Play.InRound(0, 0, 2);
        Player target = Play.Player(2);
        // The far item keeps the round going after the ten nearby items are eaten for a score of
        // 10.
        Play.Junk(0, 99, new Vector3(0f, 0.1f, -3f));
        for (int id = 0; id < 10; id++) Play.Junk(0, id, Play.InFront(target, 0.1f));
        play.Do("wait 0.1");
        Assert.Equal(10, target.Score);

        // A hit at speed 1.5 is too slow, and metal last grabbed by the target itself does not
        // count, so the score stays and nothing rumbles.
        Hit(play, target, Play.Player(1), 1.5f);
        Hit(play, target, target, 3f);
        Assert.Equal(10, target.Score);
        Assert.Equal((0f, 0f), GamePad.GetVibration(PlayerIndex.Two));

        // A hit at speed 3 costs 5 to 8 points. The same number of items come back as JunkItem
        // objects, the HUD shows the loss in red, and pad 2 rumbles at 1 and 0.6.
        Hit(play, target, Play.Player(1), 3f);
        int lost = 10 - target.Score;
        Assert.InRange(lost, 5, 8);
        Assert.Equal(lost, Enumerable.Range(0, 10).Count(id => GameObject.Find("JunkItem" + id) != null));
        Assert.Contains(Host.Drawn, d => d.Text == (-lost).ToString() && d.Color == Color.red);
        Assert.Equal((1f, 0.6f), GamePad.GetVibration(PlayerIndex.Two));
        Assert.Contains(Host.Played, s => s.Clip == "Sounds/hit");

        // A loss larger than the remaining score leaves it at 0, and the rumble stops within 0.8
        // seconds.
        Hit(play, target, Play.Player(1), 10f);
        Assert.Equal(0, target.Score);
        play.Do("wait 0.8");
        Assert.Equal((0f, 0f), GamePad.GetVibration(PlayerIndex.Two));
    }

    // Metal junk just behind the target, inside its trigger box, flying at it.
    static void Hit(Play play, Player target, Player grabbedBy, float speed)
    {
        Vector3 forward = target.VacuumCleaner.transform.forward;
        // Placed 1 behind the target and flying forward, the metal meets the target's trigger in
        // the next frame.
        GameObject metal = Play.Junk(1, 50, target.transform.position - forward * 1f);
        // GrabbedBy decides whose metal this is, and metal last grabbed by the target is ignored.
        metal.GetComponent<Shootable>().GrabbedBy = grabbedBy.gameObject;
        metal.GetComponent<Rigidbody>().velocity = forward * speed;
        play.Do("wait 0.02");
        // Junk returns the child model, so destroying its parent removes the whole item before the
        // next hit.
        Object.Destroy(metal.transform.parent.gameObject);
    }

    [Fact]
    public void HudCountsDownTwoMinutesWithABoxPerPlayerThenShowsTheScoreboard()
    {
        // Only pads 1 and 3 play, so only boxes p1 and p3 are drawn, and the clock starts at
        // 02:00.
        Play play = Play.InRound(0, 0, 3);
        Assert.Equal("02:00", Clock);
        Assert.Contains("hud/p1", Play.Textures);
        Assert.Contains("hud/p3", Play.Textures);
        Assert.DoesNotContain("hud/p2", Play.Textures);
        Assert.DoesNotContain("hud/p4", Play.Textures);

        play.Do("wait 1");
        Assert.Equal("01:59", Clock);
        play.Do("wait 119");
        Assert.Equal("00:00", Clock);
        Assert.Contains("Game Over!", Play.Texts);
    }

    [Fact]
    public void ScoreboardRanksPlayersWithTheirColoursAndStartGoesBackToTheMenu()
    {
        Play play = Play.InRound(0, 0, 2, 3);
        Play.Player(2).Score = 7;
        Play.Player(3).Score = 99;
        Play.Junk(0, 1, new Vector3(0f, 0.1f, -3f));
        Play.Junk(0, 0, Play.InFront(Play.Player(3), 0.1f));
        play.Do("wait 0.1");

        // The scoreboard ranks players by score with their colour names: player 3 is Blue with 99
        // plus the eaten item, player 2 Red and player 1 Green. Purple, for pad 4, does not appear
        // because pad 4 never joined.
        Assert.Equal(new[] { "Blue", "100", "Red", "7", "Green", "0" }, Play.Texts.SkipWhile(t => t != "Game Over!").Skip(1).Take(6));
        Assert.DoesNotContain("Purple", Play.Texts);
        // Movement is disabled while the scoreboard shows.
        Assert.False(Play.Player(1).GetComponent<PlayerMove>().Enabled);

        play.Do("press 1 Start");
        // Start makes the main menu the last scene loaded and turns the menu music back on.
        Assert.EndsWith("loaded scene 5 MainMenu" + System.Environment.NewLine, play.Output.ToString());
        Assert.True(Play.Get<AudioSource>("ScriptMain").enabled);
    }

    [Fact]
    public void TheRoundEndsWhenNoJunkIsLeftAndAGoesBackToTheMenu()
    {
        Play play = Play.InRound(0, 0, 2);
        Play.Junk(0, 0, Play.InFront(Play.Player(1), 0.1f));
        // With no spawned junk, eating the single item ends the round.
        play.Do("wait 0.1");
        Assert.Contains("Game Over!", Play.Texts);

        play.Do("press 1 A");
        Assert.Contains("loaded scene 5 MainMenu", play.Output.ToString());
    }

    [Fact]
    public void StartPausesClockAndPlayersStartResumesAndXQuitsToTheMenu()
    {
        Play play = Play.InRound(0, 0, 2).Do("press 1 Start", "wait 0.1");
        Transform player = Play.Player(1).transform;
        Vector3 start = player.position;
        string clock = Clock;
        // While paused, two seconds of stick input move nothing and the clock holds.
        play.Do("stick 1 left 1 0", "wait 2");
        Assert.Contains("Game paused", Play.Texts);
        Assert.Equal(clock, Clock);
        Assert.Equal(start, player.position);

        // A second Start resumes, and 1.1 seconds is enough for the clock text to change.
        play.Do("press 1 Start", "wait 1.1");
        Assert.DoesNotContain("Game paused", Play.Texts);
        Assert.NotEqual(clock, Clock);
        Assert.NotEqual(start, player.position);

        // X on the pause screen goes back to the main menu and its music.
        play.Do("stick 1 left 0 0", "press 1 Start", "wait 0.1", "press 1 X");
        Assert.Contains("loaded scene 5 MainMenu", play.Output.ToString());
        Assert.True(Play.Get<AudioSource>("ScriptMain").enabled);
    }
}
