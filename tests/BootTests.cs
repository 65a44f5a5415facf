/*
 * Boots from scene 0 and checks the settings written at start-up, the splash scene and the switch
 * to the main menu. It then boots over seeded settings and screen sizes to see what boot keeps,
 * resets or recomputes.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootSetsDefaultsAndGoesFromSplashToMenu()
    {
        Play play = new Play().Do("wait 0.1");

        Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("SfxVolume"));
        Assert.Equal(4, PlayerPrefs.GetInt("Quality"));
        // Quality is saved one above the engine level, so the default 4 gives level 3 and a saved
        // 2 gives level 1.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(1f, Play.Get<MainGame>("ScriptMain").Scale);
        Assert.Contains("loaded scene SplashScreen_mADE", play.Output.ToString());
        Assert.DoesNotContain("MainMenu", play.Output.ToString());

        play.Do("wait 3");

        Assert.Contains("loaded scene 5 MainMenu", play.Output.ToString());
        Assert.Contains("Press    to start", Play.Texts);
    }

    [Fact]
    public void ScaleFollowsTheWiderSideAndBootKeepsSavedSettingsButNotJoinsOrAPendingLevel()
    {
        Play play = new Play();
        PlayerPrefs.SetFloat("MusicVolume", 0.4f);
        PlayerPrefs.SetInt("Quality", 2);
        PlayerPrefs.SetInt("LoadLevel", 0);
        for (int pad = 2; pad <= 4; pad++) PlayerPrefs.SetInt("Player" + pad + "Joined", 1);
        Screen.width = 2560;
        play.Do("wait 0.1");

        // Scale takes the larger of width / 1920 and height / 1080, so 2560 / 1920 ≈ 1.333 beats
        // 1080 / 1080 = 1.
        Assert.Equal(2560f / 1920f, Play.Get<MainGame>("ScriptMain").Scale, 4);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.4f, Play.Get<AudioSource>("ScriptMain").volume);
        Assert.Equal(1f, PlayerPrefs.GetFloat("SfxVolume"));
        Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(-1, PlayerPrefs.GetInt("LoadLevel"));
        for (int pad = 2; pad <= 4; pad++) Assert.Equal(0, PlayerPrefs.GetInt("Player" + pad + "Joined"));

        // With the width back at 1920, a height of 1200 is the only side above its base, so Scale
        // becomes 1200 / 1080 ≈ 1.111.
        Screen.width = 1920;
        Screen.height = 1200;
        play.Do("wait 0.1");
        Assert.Equal(1200f / 1080f, Play.Get<MainGame>("ScriptMain").Scale, 4);
    }
}
