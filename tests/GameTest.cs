using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, with a fresh prefs file, signed out of Facebook, the
/// scripts' static flags as at launch, and the printed lines captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.GetTempFileName());
        Environment.SetEnvironmentVariable("FB_GRAPH", null);
        NetworkManagerScript.isLost = NetworkManagerScript.isBack = MenuHandler.isContinue = false;
        Console.SetOut(output);
        Game.Boot();
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Signs in to Facebook as Ann, with friends Bob and Cy, and starts again.</summary>
    protected static void SignIn()
    {
        var graph = Path.GetTempFileName();
        File.WriteAllText(graph, "{\"me\": {\"name\": \"Ann Lee\", \"first_name\": \"Ann\"}, \"me/friends\": {\"data\": "
            + "[{\"name\": \"Bob\", \"id\": \"2\"}, {\"name\": \"Cy\", \"id\": \"3\"}]}}");
        Environment.SetEnvironmentVariable("FB_GRAPH", graph);
        Game.Boot();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Game.Do(c);
    }

    /// <summary>From the menu into a random room that a second player then joins, with RoundValues[roundsIndex] rounds.</summary>
    protected static void HumanMatch(int roundsIndex = 1)
        => Do("click StartMatch", "wait 0.5", "set RoundsField " + roundsIndex, "click JoinRandomRoomCustom", "wait 0.5", "join", "wait 0.5");

    /// <summary>From the menu into a random room that nobody joins, so the AI comes after 15 s.</summary>
    protected static void AIMatch(int roundsIndex = 0)
        => Do("click StartMatch", "wait 0.5", "set RoundsField " + roundsIndex, "click JoinRandomRoomCustom", "wait 16");

    protected string Output => output.ToString();
    protected int Lines(string line) => Output.Split('\n').Count(l => l.TrimEnd('\r') == line);
    protected static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name);
    protected static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static object Prop(string key) => PhotonNetwork.room.CustomProperties[key];
}
