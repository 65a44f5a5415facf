/*
 * Drives the menus with typed pad commands and waits, starting from boot or from Play's shortcuts
 * to the main menu, a menu screen or a level. It checks what is drawn, saved, played and logged,
 * and where the camera sits. Main menu indices count down from Play: 0 Play (player setup), 1
 * Options, 2 How to play, 3 Credits and 4 Exit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void UnpluggingPad1AfterTheStartScreenHaltsTheMenuAndItsCamera()
    {
        // After 4 seconds the game is still on the start screen, where unplugging pad 1 shows no
        // reconnect prompt.
        Play play = new Play().Do("wait 4", "unplug 1", "wait 0.1");
        Assert.DoesNotContain("Please reconnect controller 1", Play.Texts);

        play.Do("plug 1", "press 1 A", "wait 4.5", "unplug 1", "wait 0.1");
        // The camera spot is recorded after the unplug, so finding it unchanged later shows the
        // menu camera stopped.
        Vector3 camera = GameObject.Find("OverviewCamera").transform.position;
        // Holding Down would normally move the selection off Play, but the playOver texture
        // checked below shows it stayed.
        play.Do("hold 1 Down", "wait 1", "release 1 Down");

        Assert.Contains("Please reconnect controller 1", Play.Texts);
        Assert.True(Play.Get<MainGame>("ScriptMain").InteruptGame);
        Assert.Equal(camera, GameObject.Find("OverviewCamera").transform.position);
        Assert.Contains("Images/Buttons/playOver", Play.Textures);

        play.Do("plug 1", "wait 0.1");
        Assert.DoesNotContain("Please reconnect controller 1", Play.Texts);
        // Plugging back in lets the camera circle again, so it leaves the recorded spot within 0.1
        // seconds.
        Assert.NotEqual(camera, GameObject.Find("OverviewCamera").transform.position);
    }

    [Fact]
    public void MainMenuSelectionWrapsWithButtonSoundsAndFadesToTheChosenScreen()
    {
        Play play = Play.AtMainMenu();
        Assert.Contains("Images/Buttons/playOver", Play.Textures);
        Assert.Null(GameObject.Find("GameController"));
        Assert.Null(GameObject.Find("LivingRoom(Clone)"));
        // Clearing the played sounds here lets the count below see only the two button presses.
        Host.Played.Clear();

        // Up from Play wraps to Exit, and Down wraps back to Play.
        play.Do("press 1 Up");
        Assert.Contains("Images/Buttons/exitOver", Play.Textures);
        play.Do("press 1 Down");
        Assert.Contains("Images/Buttons/playOver", Play.Textures);
        Assert.Equal(2, Host.Played.Count(s => s.Clip == "Sounds/button" && s.Volume == 1f));

        // Down then A opens Options. The blackboard slides past x -500 within 1.5 seconds, and the
        // bulletin board settles at y 0 three seconds later.
        play.Do("press 1 Down", "press 1 A", "wait 1.5");
        Assert.True(Host.Drawn.Single(d => d.Texture == "Images/blackboard").Rect.x < -500f);
        play.Do("wait 3");
        Assert.Equal(0f, Host.Drawn.Single(d => d.Texture == "Images/bulletin_board").Rect.y, 0);
    }

    [Fact]
    public void HoldingADirectionRepeatsTwiceASecond()
    {
        // The first press moves the selection at once, and the hold repeats twice a second. Held
        // for 1.1 seconds, the selection therefore goes from Play through Options and How to play
        // to Credits.
        Play play = Play.AtMainMenu().Do("hold 1 Down", "wait 1.1", "release 1 Down", "wait 0.1");

        Assert.Contains("Images/Buttons/creditsOver", Play.Textures);
    }

    [Fact]
    public void OptionsStepSettingsWhileLockedReopenOnTheFirstSliderAndLevelMusicFollows()
    {
        // Left does nothing until A locks a slider, so the music volume stays 1.
        Play play = Play.AtMenuScreen(1).Do("press 1 Left");
        Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));

        // Each Left on the locked music slider lowers the volume by 0.01, so two presses give
        // 0.98, which the menu music takes at once.
        play.Do("press 1 A", "press 1 Left", "press 1 Left");
        Assert.Contains("Images/Buttons/Options/button_interact", Play.Textures);
        Assert.Equal(0.98f, PlayerPrefs.GetFloat("MusicVolume"), 4);
        Assert.Equal(0.98f, Play.Get<AudioSource>("ScriptMain").volume, 4);

        // The first Down, pressed while the slider is locked, leaves the selection alone. B
        // unlocks, Down reaches the effects slider, and one Left gives 0.99, the volume of the
        // sound played last.
        play.Do("press 1 Down", "press 1 B", "press 1 Down", "press 1 A", "press 1 Left");
        Assert.Equal(0.99f, PlayerPrefs.GetFloat("SfxVolume"), 4);
        Assert.Equal(0.99f, Host.Played.Last().Volume, 4);

        play.Do("press 1 B", "press 1 Down", "press 1 A", "press 1 Right");
        Assert.Contains("Images/Buttons/Options/quality_interact", Play.Textures);
        // One Right takes the saved quality from 4 to 5 and the engine level from 3 to 4.
        Assert.Equal(5, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(4, QualitySettings.GetQualityLevel());

        // B and A in one frame leave the screen with the quality slider locked.
        play.Do("press 1 B", "hold 1 B", "hold 1 A", "wait 0.02", "release 1 B", "release 1 A", "wait 4.5");
        Assert.Contains("Images/Buttons/optionsOver", Play.Textures);
        play.Do("press 1 A", "wait 4.5");
        // Reopening Options starts on the first slider, unlocked, not on the quality slider that
        // was left locked.
        Assert.Contains("Images/Buttons/Options/button_over", Play.Textures);

        // Back out, move Up to Play, join pad 2, and pick the first level. That level's camera
        // music then plays at the 0.98 saved earlier.
        play.Do("press 1 B", "wait 4.5", "press 1 Up", "press 1 A", "wait 4.5", "press 2 A", "press 1 Start", "wait 2.5", "press 1 A", "wait 0.1");
        Assert.Equal(0.98f, Play.Get<AudioSource>("LivingroomCamera").volume, 4);
    }

    [Fact]
    public void VolumeStaysWithinItsFloorAndOneAndQualityWithinOneToSix()
    {
        Play play = Play.AtMenuScreen(1).Do("press 1 A", "hold 1 Right", "wait 0.5", "release 1 Right");
        Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));
        // The music volume stops at a floor of 0.001 rather than reaching 0.
        play.Do("hold 1 Left", "wait 7", "release 1 Left");
        Assert.Equal(0.001f, PlayerPrefs.GetFloat("MusicVolume"));

        // Two Downs reach the quality slider. Held Right stops at saved 6 (level 5) and held Left
        // at saved 1 (level 0), matching the 0 to 5 clamp in QualitySettings.
        play.Do("press 1 B", "press 1 Down", "press 1 Down", "press 1 A", "hold 1 Right", "wait 1", "release 1 Right");
        Assert.Equal(6, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        play.Do("hold 1 Left", "wait 2", "release 1 Left");
        Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void HowToPlayAndCreditsGoBackWithBAndExitQuits()
    {
        Play play = Play.AtMenuScreen(2);
        Assert.Contains("Images/how_to_play", Play.Textures);

        play.Do("press 1 B", "wait 4.5", "press 1 Down", "press 1 A", "wait 4.5");
        Assert.Contains("Credits", Play.Texts);

        // From How to play, one Down reaches Credits and one more reaches Exit. Choosing Exit asks
        // to quit after more than 1.9 seconds but within 2.1.
        play.Do("press 1 B", "wait 4.5", "press 1 Down", "press 1 A", "wait 1.9");
        Assert.False(play.Session.Quit);
        play.Do("wait 0.2");
        Assert.True(play.Session.Quit);
    }

    [Fact]
    public void SetUpGameJoinsPlayersAndNeedsOneBesidePlayer1()
    {
        // Pad 4 is unplugged before setup, so its slot asks for the controller.
        Play play = Play.AtMenuScreen(0).Do("unplug 4", "press 1 Start", "wait 2.5");
        Assert.Contains("Please connect\nController 4", Play.Texts);
        Assert.Contains("Start game", Play.Texts);

        // Pad 2 joins and then leaves with B while pad 3 stays, so only pad 3's flag is saved and
        // only its skin is drawn.
        play.Do("press 2 A", "press 3 A", "press 2 B");
        Assert.Equal(0, PlayerPrefs.GetInt("Player2Joined"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player3Joined"));
        Assert.Contains("Images/Skin3", Play.Textures);
        Assert.DoesNotContain("Images/Skin2", Play.Textures);

        // With another player joined, Start opens the level choice, stops the menu background
        // script and frames the living room.
        play.Do("press 1 Start", "wait 2.5");
        Transform camera = GameObject.Find("OverviewCamera").transform;
        Assert.Contains("Living Room", Play.Texts);
        Assert.False(Play.Get<MenuBGScript>("OverviewCamera").enabled);
        Assert.True(Play.Distance(new Vector3(0f, 19.3f, 18.8f), camera.position) < 0.1f);

        // Left from Living Room wraps to Garage, the last of the three levels, and narrows the
        // field of view to about 13.3.
        play.Do("press 1 Left", "wait 1");
        Assert.Contains("Garage", Play.Texts);
        Assert.True(Play.Distance(new Vector3(8.9f, 22f, 32.4f), camera.position) < 0.1f);
        Assert.Equal(13.3f, camera.GetComponent<Camera>().fieldOfView, 1);

        // B returns to setup, restarts the background script and widens the view past 55.
        play.Do("press 1 B", "wait 2.5");
        Assert.Contains("Start game", Play.Texts);
        Assert.True(Play.Get<MenuBGScript>("OverviewCamera").enabled);
        Assert.True(camera.GetComponent<Camera>().fieldOfView > 55f);

        // Right picks Kitchen, and A loads scene 8, the loading screen, with pad 3 still joined.
        play.Do("press 1 Start", "wait 2.5", "press 1 Right", "press 1 A");
        Assert.Equal(1, PlayerPrefs.GetInt("Player3Joined"));
        Assert.Contains("loaded scene 8", play.Output.ToString());
    }

    [Theory]
    [InlineData(0, "LivingRoom(Clone)", "LivingroomCamera")]
    [InlineData(1, "Kitchen(Clone)", "KitchenCamera")]
    [InlineData(2, "Garage(Clone)", "GarageCamera")]
    public void TheLoadingScreenLeadsToTheChosenLevel(int level, string room, string camera)
    {
        // A frame after the loading screen, scene 6 loads with the chosen room and its camera, and
        // the menu camera and music are gone.
        Play play = Play.InLevel(level, 2);
        Assert.Contains("Loading...", Play.Texts);
        play.Do("wait 0.02");

        Assert.Contains("loaded scene 8" + System.Environment.NewLine + "loaded scene 6", play.Output.ToString());
        Assert.NotNull(GameObject.Find(room));
        Assert.NotNull(GameObject.Find(camera));
        Assert.Null(GameObject.Find("OverviewCamera"));
        Assert.False(Play.Get<AudioSource>("ScriptMain").enabled);
        // CurrentLevel counts from 1, so menu index 0 gives 1. The LoadLevel setting is put back
        // to -1 once used.
        Assert.Equal(level + 1, Play.Get<GameInit>("GameController").CurrentLevel);
        Assert.Equal(-1, PlayerPrefs.GetInt("LoadLevel"));
    }

    [Fact]
    public void SplashModelSpinsJunkGlidesAndTheMenuCameraCircles()
    {
        Play play = new Play().Do("wait 0.1");
        Transform vacuum = GameObject.Find("Vacuum").transform, flying = GameObject.Find("FlyingJunk").transform;
        // Velocity 1 along x is added to the junk's own glide, which moves it 3 units a second
        // along -z.
        flying.GetComponent<Rigidbody>().velocity = new Vector3(1f, 0f, 0f);
        float yaw = vacuum.eulerAngles.y;
        Vector3 start = flying.position;
        play.Do("wait 1");

        // The vacuum model turns 20 degrees a second about y.
        Assert.Equal(yaw + 20f, vacuum.eulerAngles.y, 1);
        Assert.True(Play.Distance(start + new Vector3(1f, 0f, -3f), flying.position) < 0.05f);

        play.Do("wait 3");
        Transform camera = GameObject.Find("OverviewCamera").transform;
        Vector3 before = camera.position;
        play.Do("wait 1");
        // With sine = (x - 5.55) / 4, the circling camera keeps y at 11.8 and z at 19.5 minus sine
        // squared, and always faces (5.05, 0, 6).
        float sine = (camera.position.x - 5.55f) / 4f;
        Assert.NotEqual(before, camera.position);
        Assert.Equal(11.8f, camera.position.y, 3);
        Assert.Equal(19.5f - sine * sine, camera.position.z, 3);
        Assert.True(Play.Distance((new Vector3(5.05f, 0f, 6f) - camera.position) / (new Vector3(5.05f, 0f, 6f) - camera.position).magnitude, camera.forward) < 0.001f);
    }
}
