/*
 * Drives the main menu with scripts passed to Game.Run and checks the objects, preferences and
 * output each run leaves. A run given a data path sees preferences written under that path
 * beforehand, which is how WithLevelPos seeds unlocked positions. Without a data path a run starts
 * from defaults, so toggles made in one run do not reach the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Camera background of theme 2, which is shown when no theme has been saved.
    /// </summary>
    static readonly Color themeTwo = new Color(1f, 0.9f, 0.59f, 1f);

    /// <summary>
    /// Saves one level's unlocked position under a fresh data path and returns that path for
    /// Game.Run.
    /// </summary>
    static string WithLevelPos(int level, int position)
    {
        var data = Game.NewDataPath();
        Host.DataPath = data;
        PlayerPrefs.SetInt("LevelPos" + level, position);
        return data;
    }

    static AudioSource Music() => GameObject.Find("MusicPlaying").GetComponent<AudioSource>();

    [Fact]
    public void StartShowsTheLevelButtonsWithMusicOffAndTheSavedTheme()
    {
        Game.Run("");
        Assert.NotNull(GameObject.Find("Canvas/LevelSelect"));
        Assert.Null(GameObject.Find("SettingsButton"));
        Assert.Null(GameObject.Find("ExitButton"));
        Assert.False(Music().isPlaying);
        Assert.Equal(themeTwo, Camera.main.backgroundColor);

        Game.Run("", "WindowsPlayer");
        Assert.NotNull(GameObject.Find("SettingsButton"));
        Assert.Null(GameObject.Find("ExitButton"));
    }

    [Fact]
    public void LevelSelectOpensThePageOfTheUnlockedPositionAndTurnsPages()
    {
        // Pages hold 25 sublevels, so position 26 opens the page 26 to 50. Button 01 reads 26 and
        // is white as unlocked, 02 (sublevel 27) is grey, and Up shows because an earlier page
        // exists.
        var data = WithLevelPos(2, 26);
        Game.Run("send Canvas LevelSelect 2", data: data);
        Assert.False(GameObject.Find("Canvas/LevelSelect").activeSelf);
        Assert.True(GameObject.Find("Canvas/SublevelSelect").activeSelf);
        Assert.Equal("26", GameObject.Find("Canvas/SublevelSelect/01/Text").GetComponent<Text>().text);
        Assert.Equal(Color.white, GameObject.Find("Canvas/SublevelSelect/01").GetComponent<Image>().color);
        Assert.Equal(Color.grey, GameObject.Find("Canvas/SublevelSelect/02").GetComponent<Image>().color);
        Assert.True(GameObject.Find("Canvas/SublevelSelect/Up").activeSelf);

        // Three page turns go from 26 to 51, 76 and 101. The page ending at 125 is the last one,
        // so Down is hidden.
        Game.Run("send Canvas LevelSelect 2\nsend Canvas PageSelect 1\nsend Canvas PageSelect 1\nsend Canvas PageSelect 1", data: data);
        Assert.Equal("101", GameObject.Find("Canvas/SublevelSelect/01/Text").GetComponent<Text>().text);
        Assert.False(GameObject.Find("Canvas/SublevelSelect/Down").activeSelf);

        Game.Run("send Canvas LevelSelect 1\nsend Canvas PageSelect 1\nsend Canvas PageSelect -1\nsend Canvas BackButton");
        Assert.False(GameObject.Find("Canvas/SublevelSelect/Up").activeSelf);
        Assert.True(GameObject.Find("Canvas/LevelSelect").activeSelf);
        Assert.False(GameObject.Find("Canvas/SublevelSelect").activeSelf);
    }

    [Fact]
    public void SublevelSelectLoadsOnlyUnlockedSublevelsAndSublevel42UnlocksAll()
    {
        var data = WithLevelPos(2, 26);
        // Button 2 is sublevel 27, past the unlocked 26, so nothing loads.
        Game.Run("send Canvas LevelSelect 2\nsend Canvas SublevelSelect 2", data: data);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        Game.Run("send Canvas LevelSelect 2\nsend Canvas SublevelSelect 1", data: data);
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
        Assert.Equal(26, LevelSelectMngr.sublevel);

        // After one page turn, button 17 of level 3 is sublevel 42, which is locked while
        // LevelPos3 stays 1. Seven presses change nothing; the run with an eighth press stores
        // 125, unlocking every sublevel, and stays in the menu.
        var presses = string.Concat(Enumerable.Repeat("send Canvas SublevelSelect 17\n", 7));
        Game.Run("send Canvas LevelSelect 3\nsend Canvas PageSelect 1\n" + presses, data: data);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelPos3", 1));
        Game.Run("send Canvas LevelSelect 3\nsend Canvas PageSelect 1\n" + presses + "send Canvas SublevelSelect 17", data: data);
        Assert.Equal(125, PlayerPrefs.GetInt("LevelPos3", 1));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ThemeMovesToTheNextColourWrapsAndIsKept()
    {
        Game.Run("send Canvas changeTheme");
        Assert.Equal(new Color(1f, 0.82f, 0.82f, 1f), Camera.main.backgroundColor);

        // From theme 2, three presses land on theme 0, so the index wraps. The saved theme and its
        // white background carry into the Highscore scene.
        Game.Run("send Canvas changeTheme\nsend Canvas changeTheme\nsend Canvas changeTheme\nsend Canvas LoadLevel Highscore");
        Assert.Equal("Highscore", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("Theme", 2));
        Assert.Equal(Color.white, Camera.main.backgroundColor);
    }

    [Fact]
    public void MusicSwitchesOnAndOffAndOnePlayerSurvivesSceneLoads()
    {
        Game.Run("send Canvas toggleMusic\nframes 1");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn", 0));
        Assert.True(Music().isPlaying);
        Assert.StartsWith("soundtrack", Music().clip.name);

        Game.Run("send Canvas toggleMusic\nsend Canvas toggleMusic");
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn", 0));
        Assert.False(Music().isPlaying);

        // Leaving the menu and coming back must leave a single root object with MusicKeeper, and
        // it must still be playing.
        Game.Run("send Canvas toggleMusic\nsend Canvas LoadLevel Highscore\nsend Canvas LoadLevel MainMenu\nframes 1");
        Assert.Single(Host.Roots(), g => g.GetComponent<MusicKeeper>() != null);
        Assert.True(Music().isPlaying);
    }

    [Fact]
    public void LinksOpenTheirAddressWithAnEventAndExitEndsThePlayer()
    {
        // The exit press ends the run before the trailing show prints, so the quit line comes
        // last. Carriage returns are removed so the check holds with either line ending.
        var output = Game.Run("send Canvas facebook\nsend Canvas twitter\nsend Canvas youtube\nsend Canvas obvaTo\nsend Canvas exitApplication\nshow");
        foreach (var link in new[] { "Facebook", "Twitter", "Youtube", "WebSite" })
        {
            Assert.Contains("Analytics open" + link, output);
        }
        Assert.Contains("OpenURL https://twitter.com/", output);
        Assert.Contains("OpenURL http://studio.example", output);
        Assert.EndsWith("Application.Quit\n", output.Replace("\r", ""));
    }

    [Fact]
    public void SettingsListResolutionsAndApplyTheChosenOneAndScreenMode()
    {
        // Each change applies at once together with the other current setting. Index 0 gives 800 x
        // 600 windowed, fullscreen true keeps that size, index 2 moves to 1920 x 1080 fullscreen,
        // and fullscreen false returns to windowed.
        var output = Game.Run("set Canvas/Settings/Resolution 0\nset Canvas/Settings/Fullscreen true\nset Canvas/Settings/Resolution 2\nset Canvas/Settings/Fullscreen false", "WindowsPlayer");
        var dropdown = GameObject.Find("Canvas/Settings/Resolution").GetComponent<Dropdown>();
        Assert.Equal(new[] { "800 x 600", "1280 x 720", "1920 x 1080" }, dropdown.options.Select(o => o.text));
        Assert.Equal(new[] { "Screen 800 x 600 windowed", "Screen 800 x 600 fullscreen", "Screen 1920 x 1080 fullscreen", "Screen 1920 x 1080 windowed" },
            output.Replace("\r", "").Split('\n').Where(l => l.StartsWith("Screen")));

        // A new run without a data path keeps none of these choices and selects index 1, which is
        // 1280 x 720.
        Game.Run("", "WindowsPlayer");
        Assert.Equal(1, GameObject.Find("Canvas/Settings/Resolution").GetComponent<Dropdown>().value);
    }
}
