using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene at a level and records what the games report.</summary>
static class Play
{
    /// <summary>The QuestionAudio of every round that started.</summary>
    public static readonly List<string[]> Rounds = new List<string[]>();
    public static int Wrongs;

    public static GameDecider Build(int level)
    {
        GameDecider decider = Scene.Build(level);
        Rounds.Clear();
        Wrongs = 0;
        MessageDispatcher.AddListener("QuestionAudio", message => Rounds.Add((string[])message.Data));
        MessageDispatcher.AddListener("OnWrong", message => Wrongs++);
        return decider;
    }

    /// <summary>Builds the scene and runs its first frame, which starts the first round.</summary>
    public static dynamic Start(int level)
    {
        GameDecider decider = Build(level);
        Engine.Advance(0);
        return decider.gameList[level].GetComponent<MonoBehaviour>();
    }

    public static string Sprite(GameObject go) { return go.GetComponent<Image>().sprite.name; }

    public static void DragOnto(GameObject go, GameObject target) { Engine.Drag(go, target.transform.position); }
}
