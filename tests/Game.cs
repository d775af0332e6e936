using System;
using System.IO;
using ObvaTo.Utils;
using UnityEngine;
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

    /// <summary>Unlocks the sublevel, then picks it in the main menu as a player does, and runs the commands.</summary>
    public static string Play(int level, int sublevel = 1, string commands = "", string platform = "LinuxPlayer", string data = null)
    {
        data ??= NewDataPath();
        Host.DataPath = data;
        var position = Math.Max(sublevel, PlayerPrefs.GetInt("LevelPos" + level, 1));
        PlayerPrefs.SetInt("LevelPos" + level, position);
        var page = (sublevel - 1) / 25;
        return Run("send Canvas LevelSelect " + level + "\nsend Canvas PageSelect " + (page - (position - 1) / 25) + "\nsend Canvas SublevelSelect " + (sublevel - 25 * page) + "\n" + commands, platform, data);
    }

    public static GameController Controller => GameObject.Find("GameObject").GetComponent<GameController>();

    /// <summary>Marks every structure ball popped, as a matching shot does, and runs a frame.</summary>
    public static void PopAll()
    {
        Controller.gameStructure.ForEach(b => b.GetComponent<StandardBall>().alive = false);
        Then("frames 1");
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
