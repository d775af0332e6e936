/*
 * Checks that a run starts in MainMenu, that show lists the scene and its objects, and that an
 * unreadable line gets an answer while later commands still run.
 */
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StartsInMainMenuAndAnswersALineItCannotRead()
    {
        var output = Game.Run("show\nfly away\nshow\n");

        Assert.StartsWith("scene MainMenu, timeScale 1", output);
        Assert.Contains("Main Camera [MainCamera]: Camera", output);
        Assert.Contains("Canvas/LevelSelect", output);
        Assert.DoesNotContain("Canvas/SublevelSelect", output);
        var answer = output.IndexOf("Cannot read: fly away");
        Assert.True(answer > 0);
        Assert.Contains("scene MainMenu", output.Substring(answer));
    }
}
