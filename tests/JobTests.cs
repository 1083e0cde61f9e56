/*
 * Runs one case for each job of the app through the example's scene. Play.Start builds a level and
 * runs its first frame. Engine.Tap, Engine.Drag and Play.DragOnto stand for the player.
 * Engine.Advance moves game time, and the delayed messages and coroutines follow it. Rounds counts
 * the QuestionAudio messages and Wrongs the OnWrong ones, so a new round shows up as Rounds
 * growing by one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>One test for each thing the app does, through the example's scene.</summary>
public class JobTests
{
    [Theory]
    [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)]
    [InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)] [InlineData(11)] [InlineData(12)]
    public void GameDeciderStartsTheGameOfTheLevel(int level)
    {
        GameDecider decider = Play.Build(level);
        Engine.Advance(0);
        // Level 12 stands for a random game, so the chosen index comes from levelNum, and every
        // other level is its own index.
        int game = level == 12 ? decider.levelNum : level;
        Assert.InRange(game, 0, 11);
        // Exactly one of the twelve game objects is active, and it is the chosen one.
        Assert.Equal(new[] { game }, Enumerable.Range(0, 12).Where(i => decider.gameList[i].activeSelf));
        Assert.Single(Play.Rounds);
    }

    [Fact]
    public void AnAdHidesTheBoardAndTheNextGameStartsWhenItCloses()
    {
        // dynamic lets the test read the game's fields by name, since Play.Start returns only the
        // level's first MonoBehaviour.
        dynamic game = Play.Start(4);
        GameDecider decider = GameObject.Find("GameDecider").GetComponent<GameDecider>();
        GameObject.Find("AdManager").GetComponent<AdManager>().adInterval = 1;
        GameObject[] buttons = game.buttonImages;
        GameObject[] display = game.displayObject;
        // The right pattern answer has the same sprite as the first display slot, as the pattern
        // test below also relies on.
        Engine.Tap(buttons.First(b => Play.Sprite(b) == Play.Sprite(display[0])));
        // After 3.5 s the ad is up and the board is hidden, and no new round has started yet.
        Engine.Advance(3.5f);
        Assert.True(Advertisement.isShowing);
        Assert.False(decider.gameBoard.activeSelf);
        Assert.Single(Play.Rounds);
        // The ad has closed 3 s later, and only then does the second round start with the board
        // shown again.
        Engine.Advance(3);
        Assert.False(Advertisement.isShowing);
        Assert.Equal(2, Play.Rounds.Count);
        Assert.True(decider.gameBoard.activeSelf);
    }

    [Fact]
    public void AnAdIsDueOnEveryNthRoundAskedAbout()
    {
        Play.Start(1);
        AdManager ads = GameObject.Find("AdManager").GetComponent<AdManager>();
        // With the scene's interval, the third check of four is the only true one, and that call
        // also shows the ad.
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => ads.OnCheckAds()));
        Assert.True(Advertisement.isShowing);
    }

    static string Label(GameObject bubble) { return bubble.GetComponentInChildren<TextMeshProUGUI>().text; }

    [Fact]
    public void BubbleGameCountsTargetPopsRefusesWrongOnesAndGoesOn()
    {
        BubbleGame game = Play.Start(0);
        GameObject[] right = game.bubbles.Where(b => Label(b) == game.numtoFind.ToString()).ToArray();
        GameObject wrong = game.bubbles.First(b => Label(b) != game.numtoFind.ToString());
        Engine.Tap(right[0]);
        Assert.Equal("You popped 1 bubble", game.popText.text);
        Engine.Tap(right[1]);
        Assert.Equal("You popped 2 bubbles", game.popText.text);
        Assert.False(right[0].activeSelf);
        // Two taps on the same wrong bubble leave Wrongs at 1. The bubble stays visible, but its
        // Button is disabled.
        Engine.Tap(wrong);
        Engine.Tap(wrong);
        Assert.True(wrong.activeSelf);
        Assert.False(wrong.GetComponent<Button>().enabled);
        Assert.Equal(1, Play.Wrongs);
        // 37 s is not enough to end the round, but 39 s is, and the new round resets the pop count
        // to 0.
        Engine.Advance(37);
        Assert.Single(Play.Rounds);
        Engine.Advance(2);
        Assert.Equal(2, Play.Rounds.Count);
        Assert.Equal("You popped 0 bubble", game.popText.text);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void RightChoiceFliesToTheMiddleAndTheNextRoundStarts(int level)
    {
        dynamic game = Play.Start(level);
        GameObject[] choices = game.bubbles;
        // Each choice's value is its child Image's sprite name parsed as an integer.
        int[] numbers = choices.Select(c => int.Parse(Play.Sprite(c.transform.FindChild("Image").gameObject))).ToArray();
        string question = GameObject.Find("Question").GetComponent<TextMeshProUGUI>().text;
        // A question about the biggest or the most wants the maximum, and any other question wants
        // the minimum.
        int answer = question.Contains("biggest") || question.Contains("most") ? numbers.Max() : numbers.Min();
        // Taps the choice after the answer, wrapping at three, so an answer at index 2 taps index
        // 0.
        Engine.Tap(choices[(System.Array.IndexOf(numbers, answer) + 1) % 3]);
        Engine.Advance(2);
        Assert.True(choices.All(c => c.activeSelf));
        Assert.Equal(1, Play.Wrongs);
        GameObject right = choices[System.Array.IndexOf(numbers, answer)];
        // A second tap on the right choice must not add a round: Rounds is 2, not 3, at the end.
        Engine.Tap(right);
        Engine.Tap(right);
        Engine.Advance(1.4f);
        Assert.Equal(new[] { right }, choices.Where(c => c.activeSelf));
        // The Vector3 position becomes a Vector2 by dropping z, so only x and y are checked
        // against the middle.
        Assert.InRange(Vector2.Distance(right.transform.position, new Vector2(0, 0)), 0, 0.5f);
        Engine.Advance(0.2f);
        Assert.Equal(2, Play.Rounds.Count);
    }

    [Fact]
    public void MissingNumbersFillTheirBlanksAndAnyOtherDropGoesBack()
    {
        MissingNumGame game = Play.Start(3);
        string[] slots = game.imagesObject.Select(Play.Sprite).ToArray();
        // The index of a slot that shows a number, where "?" marks a blank.
        int known = System.Array.FindIndex(slots, s => s != "?");
        int[] blanks = Enumerable.Range(0, 5).Where(i => slots[i] == "?").ToArray();
        // The slots hold consecutive numbers, so slot b needs the known value minus its index plus
        // b. For example, 7 at slot 1 means slot 3 needs 9.
        GameObject[] tiles = blanks.Select(b => game.btnObject.First(t => Play.Sprite(t) == (int.Parse(slots[known]) - known + b).ToString())).ToArray();
        Vector3 start = tiles[0].transform.position;
        // The right tile for the first blank, dropped on the second blank, returns to its start
        // and counts one wrong.
        Play.DragOnto(tiles[0], game.imagesObject[blanks[1]]);
        Assert.Equal(start, tiles[0].transform.position);
        Assert.Equal(1, Play.Wrongs);
        Play.DragOnto(tiles[0], game.imagesObject[blanks[0]]);
        Assert.Equal(Play.Sprite(tiles[0]), Play.Sprite(game.imagesObject[blanks[0]]));
        Assert.False(tiles[0].activeSelf);
        Play.DragOnto(tiles[1], game.imagesObject[blanks[1]]);
        // The round ends between 0.8 s and 1.2 s after the last blank is filled.
        Engine.Advance(0.8f);
        Assert.Single(Play.Rounds);
        Engine.Advance(0.4f);
        Assert.Equal(2, Play.Rounds.Count);
        // The new round makes every tile draggable again.
        Assert.All(game.btnObject, t => Assert.True(t.GetComponent<DragScript>().enabled));
        GameObject fifth = game.btnObject[4];
        start = fifth.transform.position;
        // The fifth tile is expected not to fit the new round's first blank, so it goes back and a
        // second wrong is counted.
        Play.DragOnto(fifth, game.imagesObject.First(i => Play.Sprite(i) == "?"));
        Assert.Equal(start, fifth.transform.position);
        Assert.Equal(2, Play.Wrongs);
    }

    [Theory]
    [InlineData(4)]
    [InlineData(11)]
    public void RightPatternFillsTheQuestionMarkAndTheNextRoundStarts(int level)
    {
        dynamic game = Play.Start(level);
        GameObject[] display = game.displayObject;
        GameObject[] buttons = game.buttonImages;
        string next = Play.Sprite(display[0]);
        Engine.Tap(buttons.First(b => Play.Sprite(b) != next));
        Engine.Advance(3.5f);
        // A wrong tap leaves the fifth display slot as "?" even after 3.5 s, and no round starts.
        Assert.Equal("?", Play.Sprite(display[4]));
        Assert.Single(Play.Rounds);
        GameObject right = buttons.First(b => Play.Sprite(b) == next);
        Engine.Tap(right);
        Engine.Tap(right);
        Engine.Advance(2);
        // The answer shows in the fifth slot 2 s after the tap, and the next round starts only
        // within the following 1.5 s.
        Assert.Equal(next, Play.Sprite(display[4]));
        Assert.Single(Play.Rounds);
        Engine.Advance(1.5f);
        Assert.Equal(2, Play.Rounds.Count);
    }

    [Fact]
    public void FirstLetterEndsTheRoundAndAWrongOneGoesBack()
    {
        FirstLetterGame game = Play.Start(5);
        string word = game.frameImage.sprite.name;
        // The right tile's sprite is the first letter of the frame's sprite name.
        GameObject right = game.btnObject.First(t => Play.Sprite(t) == word.Substring(0, 1));
        GameObject wrong = game.btnObject.First(t => t != right);
        Vector3 start = wrong.transform.position;
        // A tile dropped away from the drop target stays where it was let go.
        Engine.Drag(wrong, new Vector3(0, -4, 0));
        Assert.Equal(new Vector3(0, -4, 0), wrong.transform.position);
        Play.DragOnto(wrong, game.dropBtn);
        Assert.Equal(start, wrong.transform.position);
        Assert.Equal(1, Play.Wrongs);
        Play.DragOnto(right, game.dropBtn);
        // Once the round is won, the right tile can no longer be dragged.
        Assert.False(right.GetComponent<DragScript>().enabled);
        Engine.Advance(1.6f);
        Assert.Equal(2, Play.Rounds.Count);
    }

    [Fact]
    public void SpellingTheWordInOrderEndsTheRoundAndAWrongLetterGoesBack()
    {
        SpellGame game = Play.Start(6);
        string word = game.frameImage.sprite.name;
        // The blank text starts as one underscore for each letter of the word.
        Assert.Equal(new string('_', word.Length), game.textmissing.text);
        GameObject wrong = game.btnObject.First(t => Play.Sprite(t) != word.Substring(0, 1));
        Vector3 start = wrong.transform.position;
        Play.DragOnto(wrong, game.dropBtn);
        Assert.Equal(start, wrong.transform.position);
        Assert.Equal(1, Play.Wrongs);
        for (int i = 0; i < word.Length; i++)
        {
            // Takes the first active tile with the next letter, so a letter that repeats takes
            // another tile.
            Play.DragOnto(game.btnObject.First(t => t.activeSelf && Play.Sprite(t) == word.Substring(i, 1)), game.dropBtn);
            Assert.Equal(word.Substring(0, i + 1), game.textmissing.text.Substring(0, i + 1));
        }
        Assert.Equal(word, game.textmissing.text);
        Assert.Equal(1, Play.Wrongs);
        Engine.Advance(1.6f);
        Assert.Equal(2, Play.Rounds.Count);
    }

    [Theory]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    public void MatchLinesTurnGreenFourPairsEndTheRoundAndAWrongLineIsRemoved(int level)
    {
        dynamic game = Play.Start(level);
        GameObject[] words = game.textPros;
        GameObject[] pictures = game.imageObjects;
        // A picture dropped on the wrong word leaves no line and counts one wrong.
        Play.DragOnto(pictures[0], words[1]);
        Assert.Empty(Object.FindObjectsOfType<LineRenderer>());
        Assert.Equal(1, Play.Wrongs);
        for (int i = 0; i < 4; i++)
        {
            // Drags alternate between picture to word and word to picture, and both directions
            // must make a pair.
            if (i % 2 == 0) Play.DragOnto(pictures[i], words[i]);
            else Play.DragOnto(words[i], pictures[i]);
            // FindObjectsOfType keeps creation order, so index i is the line just drawn. Both
            // colliders of the pair are off afterwards.
            Assert.Equal(Scene.CorrectColor, Object.FindObjectsOfType<LineRenderer>()[i].startColor);
            Assert.False(pictures[i].GetComponent<BoxCollider2D>().enabled || words[i].GetComponent<BoxCollider2D>().enabled);
        }
        Assert.Equal(1, Play.Wrongs);
        // 2.1 s after the fourth pair the next round starts and every line is gone.
        Engine.Advance(2.1f);
        Assert.Equal(2, Play.Rounds.Count);
        Assert.Empty(Object.FindObjectsOfType<LineRenderer>());
    }
}
