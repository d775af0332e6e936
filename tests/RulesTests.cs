/*
 * Checks game rules outside the menu: the settings each level's sublevel factory produces, how the
 * highscore list keeps, saves and reloads results, and the velocity GravityBall gives a red ball
 * next to a ball of the same or a different colour. The highscore tests each write under their own
 * data path, and the physics test builds a one-scene host of its own.
 */
using System.IO;
using System.Linq;
using ObvaTo.Highscore;
using ObvaTo.Interfaces;
using ObvaTo.Level1;
using ObvaTo.Level2;
using ObvaTo.Level3;
using ObvaTo.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Compares all five settings as one array, so a failure shows every value at once.
    /// startingPoints is expected to be 25 for each sublevel checked.
    /// </summary>
    static void AssertConfig(SublevelFactoryInterface factory, int sublevel, int colors, int amount, int growth, int criticalMass)
    {
        LevelConfig config = factory.CreateSublevel(sublevel);
        Assert.Equal(new[] { colors, 25, amount, growth, criticalMass },
            new[] { config.numberOfColors, config.startingPoints, config.initialAmount, config.growthRate, config.criticalMass });
    }

    [Fact]
    public void SublevelRulesFollowTheTiersOfEachLevel()
    {
        // Level 1 rises from 4 colours and initial amount 10 at sublevel 1 to 16 colours and 800
        // at sublevel 125. Level 2 starts higher, at 40 with a critical mass of 80.
        AssertConfig(new Level1SublevelFactory(), 1, 4, 10, 4, 20);
        AssertConfig(new Level1SublevelFactory(), 12, 4, 65, 6, 91);
        AssertConfig(new Level1SublevelFactory(), 30, 6, 90, 9, 108);
        AssertConfig(new Level1SublevelFactory(), 125, 16, 800, 28, 960);
        AssertConfig(new Level2SublevelFactory(), 1, 4, 40, 4, 80);
        AssertConfig(new Level3SublevelFactory(), 8, 4, 29, 5, 43);
    }

    [Fact]
    public void OutOfRangeSublevelKeepsSublevelOne()
    {
        // Sublevels 0 and 126 fall outside 1 to 125 and yield exactly the settings of sublevel 1.
        AssertConfig(new Level1SublevelFactory(), 0, 4, 10, 4, 20);
        AssertConfig(new Level1SublevelFactory(), 126, 4, 10, 4, 20);
    }
}

public class HighscoreListTests
{
    public HighscoreListTests()
    {
        // xUnit builds a new instance for each test, so each test gets its own data path and never
        // reads score files written by another.
        UnityEngine.Host.DataPath = Game.NewDataPath();
    }

    [Fact]
    public void KeepsTheBestFiveHighestFirstAndLoadsBackTheSame()
    {
        var list = new HighScoreList("level1");
        // Seven results go in out of order. The reloaded list keeps the five highest, highest
        // first, and drops 10 and 5.
        foreach (var points in new[] { 30, 10, 50, 20, 40, 5, 60 })
        {
            list.addResult(new Result("p" + points, points));
        }
        list.saveResults();

        var loaded = HighScoreList.loadResults("level1").getResults();
        Assert.Equal(new[] { 60, 50, 40, 30, 20 }, loaded.Select(r => r.getPoints()));
        Assert.Equal("p60", loaded[0].getName());
    }

    [Fact]
    public void MissingAndTruncatedFilesLoadEmpty()
    {
        // With no file saved yet for the level, loading gives an empty list.
        Assert.Empty(HighScoreList.loadResults("level2").getResults());

        var list = new HighScoreList("level2");
        list.addResult(new Result("someone", 12));
        list.saveResults();
        var path = Path.Combine(UnityEngine.Application.persistentDataPath, "level2_scores.dat");
        // Cutting the last three bytes from the saved file makes it unreadable, and loading it
        // then gives an empty list.
        File.WriteAllBytes(path, File.ReadAllBytes(path)[..^3]);
        Assert.Empty(HighScoreList.loadResults("level2").getResults());
    }
}

public class GravityBallTests
{
    /// <summary>A Red ball with GravityBall one unit from a still ball of the other colour, after one fixed step.</summary>
    static Vector3 VelocityAfterOneStep(RandomMaterial.MaterialCode otherColor)
    {
        Host.Reset();
        GameObject red = null;
        Host.AddScene("physics", () =>
        {
            // red is assigned inside the scene's setup delegate, so it is only set once the scene
            // has been loaded.
            red = Ball(new Vector3(0, 0, 0), RandomMaterial.MaterialCode.Red);
            red.AddComponent<GravityBall>();
            Ball(new Vector3(1, 0, 0), otherColor);
        });
        SceneManager.LoadScene(0);
        Host.Frame();
        Host.Frame();
        return red.GetComponent<Rigidbody>().velocity;
    }

    static GameObject Ball(Vector3 position, RandomMaterial.MaterialCode color)
    {
        var ball = new GameObject("ball", typeof(SphereCollider), typeof(Rigidbody), typeof(StandardBall));
        ball.transform.position = position;
        ball.GetComponent<StandardBall>().color = color;
        // Disabling StandardBall stops its per-frame callbacks, while its colour field can still
        // be read.
        ball.GetComponent<StandardBall>().enabled = false;
        return ball;
    }

    [Fact]
    public void PushedPairIsNotPulledAndAlikeColoursPull()
    {
        const float step = 0.02f;
        // The force is pushForce x offset x step; with mass 1 the step turns it into velocity.
        Assert.Equal(-100 * step * step, VelocityAfterOneStep(RandomMaterial.MaterialCode.Blue).x, 5);
        // With step 0.02 the step squared is 0.0004. A different colour leaves -0.04 on x, away
        // from the ball at +1, while the same colour leaves +0.004, toward it; both are checked to
        // five decimals.
        Assert.Equal(10 * step * step, VelocityAfterOneStep(RandomMaterial.MaterialCode.Red).x, 5);
    }
}
