using ObvaTo.Interfaces;
using ObvaTo.Level1;
using ObvaTo.Level2;
using ObvaTo.Level3;
using ObvaTo.Utils;
using Xunit;

public class RulesTests
{
    static void AssertConfig(SublevelFactoryInterface factory, int sublevel, int colors, int amount, int growth, int criticalMass)
    {
        LevelConfig config = factory.CreateSublevel(sublevel);
        Assert.Equal(new[] { colors, 25, amount, growth, criticalMass },
            new[] { config.numberOfColors, config.startingPoints, config.initialAmount, config.growthRate, config.criticalMass });
    }

    [Fact]
    public void SublevelRulesFollowTheTiersOfEachLevel()
    {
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
        AssertConfig(new Level1SublevelFactory(), 0, 4, 10, 4, 20);
        AssertConfig(new Level1SublevelFactory(), 126, 4, 10, 4, 20);
    }
}
