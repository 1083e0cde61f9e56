/*
 * Checks edge rules of the games through the built scene. Each case builds it with Play.Build and
 * runs frames with Engine.Advance, then asserts on scene objects and on the rounds and wrongs that
 * Play records from dispatched messages.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using TMPro;
using Xunit;

/// <summary>Rules that the games rest on, each through the scene.</summary>
public class FaultTests
{
    [Fact]
    public void TheFirstRoundStartsAGameEvenWhenAnAdIsDueEveryRound()
    {
        Play.Build(1);
        // With the interval at 1, an ad would be due every round, yet the first round must still
        // start without one.
        GameObject.Find("AdManager").GetComponent<AdManager>().adInterval = 1;
        Engine.Advance(0);
        Assert.False(Advertisement.isShowing);
        Assert.Single(Play.Rounds);
    }

    [Fact]
    public void ARandomLevelReachesEveryGamePatternGameToo()
    {
        // Level 12 picks one of the twelve games at random, and its index is read back from
        // levelNum.
        GameDecider decider = Play.Build(12);
        Engine.Advance(0);
        HashSet<int> picked = new HashSet<int>();
        // 300 draws give each of the indices 0 to 11 a chance to appear, so a game that is never
        // picked fails the equality below.
        for (int i = 0; i < 300; i++)
        {
            decider.OnStartGame();
            picked.Add(decider.levelNum);
        }
        Assert.Equal(Enumerable.Range(0, 12), picked.OrderBy(level => level));
    }

    [Fact]
    public void ABubbleRoundShowsTheTargetOnSixOrSevenBubbles()
    {
        GameDecider decider = Play.Build(0);
        Engine.Advance(0);
        BubbleGame game = decider.gameList[0].GetComponent<BubbleGame>();
        for (int round = 0; round < 20; round++)
        {
            decider.OnStartGame();
            // Counts the bubbles whose label, the first text found depth first, equals the target
            // number.
            int shown = game.bubbles.Count(b => b.GetComponentInChildren<TextMeshProUGUI>().text == game.numtoFind.ToString());
            Assert.InRange(shown, 6, 7);
        }
    }

    [Fact]
    public void AFirstLetterThatComesAgainIsBlankedOnlyFirst()
    {
        GameDecider decider = Play.Build(5);
        FirstLetterGame game = decider.gameList[5].GetComponent<FirstLetterGame>();
        // Keeping only the image named dad gives a word whose first letter comes again, so only
        // the leading d may turn into an underscore.
        game.imagesQuestion = game.imagesQuestion.Where(s => s.name == "dad").ToArray();
        Engine.Advance(0);
        Assert.Equal("_ad", game.textmissing.text);
    }
}
