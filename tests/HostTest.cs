using System.Linq;
using UnityEngine;
using Xunit;

// The game and the engine keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh and drives it with the commands a user types.</summary>
public abstract class HostTest
{
    protected HostTest()
    {
        GameManager.instance = null;
        Host.Build();
    }

    protected static GameManager Game => GameObject.Find("GameManager").GetComponent<GameManager>();
    protected static AudioSource Music => GameObject.Find("GameAudio").GetComponent<AudioSource>();

    /// <summary>Runs the commands and gives what the last one printed.</summary>
    protected static string Do(params string[] lines)
    {
        string screen = null;
        foreach (var line in lines)
        {
            screen = Host.Do(line);
        }
        return screen;
    }

    protected static int Count(string name)
    {
        return Engine.world.Count(g => g.name == name);
    }

    /// <summary>Plays rounds 1 to round - 1 through with key L, then starts the given round.</summary>
    protected static void StartRound(int round)
    {
        Do("click StartGameButton");
        for (int played = 1; played < round; played++)
        {
            Do("click StartRoundButton", "hold L", "frames " + 10 * played * Game.difficulty, "release L");
        }
        Do("click StartRoundButton");
    }
}
