/*
 * Checks what players see and keep after a game: saving a named score after a won level, the
 * highscore screen's per-level summary and stars, the numbered list for one level, and the text
 * shared through an Android send intent. Progress seeds the unlocked position and saved results
 * under a fresh data path before a run.
 */
using System.Linq;
using ObvaTo.Highscore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScoreTests
{
    static string Scores() => GameObject.Find("Canvas/Scores").GetComponent<Text>().text;

    /// <summary>
    /// Plays a run, calls Game.PopAll, then continues the same session with Game.Then to enter the
    /// name and store the score. Given a data path, the new score is added to the results already
    /// saved there.
    /// </summary>
    static string SaveAfterWin(string name, string data = null)
    {
        Game.Play(1, 1, "", data: data);
        Game.PopAll();
        return Game.Then("set ScoreOwnerField " + name + "\nsend Canvas storeScore");
    }

    /// <summary>Level 1 unlocked up to the position, with results saved for it.</summary>
    static string Progress(int position, params int[] points)
    {
        var data = Game.NewDataPath();
        Host.DataPath = data;
        PlayerPrefs.SetInt("LevelPos1", position);
        var list = new HighScoreList("level1");
        foreach (var p in points)
        {
            list.addResult(new Result("p" + p, p));
        }
        list.saveResults();
        return data;
    }

    [Fact]
    public void SavingAScoreAfterAWinAddsItToTheLevelsListAndReturnsToTheMenu()
    {
        var output = SaveAfterWin("Ann");
        Assert.Contains("Analytics storeScore points=35", output);
        Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/level1_scores.dat"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        // The second win saves under the first run's path with an empty name. Both entries have 35
        // points, and the newer one is listed first.
        SaveAfterWin("", Application.persistentDataPath);
        var results = HighScoreList.loadResults("level1").getResults();
        Assert.Equal(new[] { "", "Ann" }, results.Select(r => r.getName()));
        Assert.All(results, r => Assert.Equal(35, r.getPoints()));
    }

    [Fact]
    public void HighscoreScreenSummarisesEveryLevelAndShowsStarsForTheBestPosition()
    {
        // With position 30 and results 12 and 40, the first level's summary shows @30 and only its
        // best result. Levels without results show @1 and No name, and the stars for 10 and 25 are
        // lit while 50 and higher stay off.
        Game.Run("send Canvas LoadLevel Highscore", data: Progress(30, 12, 40));
        Assert.StartsWith("<b>Blob</b> @30\np40 (40)\n\n<b>Long Island</b> @1\nNo name\n\n", Scores());
        Assert.EndsWith("<b>Rotating Blob</b> @1\nNo name\n\n", Scores());
        Assert.Equal(new[] { true, true, false, false, false, false },
            new[] { "Star10", "Star25", "Star50", "Star75", "Star100", "Star125" }.Select(s => GameObject.Find("Canvas/" + s).activeSelf));

        Game.Run("send Canvas LoadLevel Highscore", data: Progress(125));
        Assert.True(GameObject.Find("Canvas/Star125").activeSelf);
        Assert.True(GameObject.Find("Canvas/Star100").activeSelf);
    }

    [Fact]
    public void ALevelsListShowsItsBestFiveNumberedOrThatItIsEmpty()
    {
        // Six results give a list of five numbered from 1, highest first, with 5 left out. A level
        // without results shows a message instead.
        Game.Run("send Canvas LoadLevel Highscore\nsend Canvas SelectLevel level1", data: Progress(1, 5, 60, 10, 30, 20, 50));
        Assert.Equal("1. p60 (60)\n2. p50 (50)\n3. p30 (30)\n4. p20 (20)\n5. p10 (10)\n", Scores());
        Game.Then("send Canvas SelectLevel level2");
        Assert.Equal("The highscore list is empty.", Scores());
    }

    [Fact]
    public void SharingSendsTheSummaryWithThePraiseForTheBestPosition()
    {
        // The shared text is the summary without the bold tags, followed by praise chosen by the
        // best position: Good! at 30 and Chiznick! at 125.
        var output = Game.Run("send Canvas LoadLevel Highscore\nsend Canvas ShareHighscore", data: Progress(30, 40));
        Assert.Contains("android.content.Intent.setAction(android.content.Intent.ACTION_SEND)", output);
        Assert.Contains("android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, Check out my highscore", output);
        Assert.Contains("Blob @30\np40 (40)\n\nLong Island @1\nNo name\n\n", output);
        Assert.Contains("Good!\n\nGet it:", output);
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", output);

        output = Game.Run("send Canvas LoadLevel Highscore\nsend Canvas ShareHighscore", data: Progress(125));
        Assert.Contains("Chiznick!", output);
    }
}
