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
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Player.Run(new[] { "--platform", platform, "--data", data ?? NewDataPath(), "--seed", seed.ToString() }, new StringReader(commands));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
