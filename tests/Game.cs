using System;
using System.IO;
using Xunit;

// The engine stand-in is static, as Unity's is: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player's own command loop on typed commands and returns what it printed.</summary>
static class Game
{
    public static string NewDataPath() => Directory.CreateTempSubdirectory("player-test").FullName;

    public static string Run(string commands, string platform = "LinuxPlayer", string data = null, int seed = 1)
    {
        return Printed(() => Player.Run(new[] { "--platform", platform, "--data", data ?? NewDataPath(), "--seed", seed.ToString() }, new StringReader(commands)));
    }

    /// <summary>Goes on with the running session, one command a line.</summary>
    public static string Then(string commands)
    {
        return Printed(() => Array.ForEach(commands.Split('\n', StringSplitOptions.RemoveEmptyEntries), Player.Execute));
    }

    static string Printed(Action run)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().Replace("\r", "");
    }
}
