/*
 * Drives one level from the console. It builds the scene for the level number in the first
 * argument, or 0 when there is none, and runs one frame so the scripts start. It then reads one
 * command a line until input ends. Each accepted command is followed by a fresh listing, and tap
 * and drag pick their target by its number in the last listing.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The start: does the engine's part. Builds the scene for the level given on the command line,
/// runs its frames and reads typed commands; after each it prints the screen.
/// </summary>
public static class Program
{
    const string Usage = "commands: tap N | drag N X Y | wait SECONDS";

    public static void Main(string[] args)
    {
        Scene.Build(args.Length > 0 ? int.Parse(args[0]) : 0);
        // Advance(0) still runs one frame, which calls Start on the loaded scripts before the
        // first listing.
        Engine.Advance(0);
        Console.WriteLine(Usage);
        GameObject[] shown = Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank line leaves words empty, so words[0] throws IndexOutOfRangeException and
            // gets the usage text.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // N is 1-based as printed, so "tap 3" picks shown[2]. An N of 0, or one past the
                // listing, throws IndexOutOfRangeException and is caught below.
                if (words[0] == "tap") Engine.Tap(shown[int.Parse(words[1]) - 1]);
                else if (words[0] == "drag") Engine.Drag(shown[int.Parse(words[1]) - 1], new Vector3(Number(words[2]), Number(words[3]), 0));
                else if (words[0] == "wait") Engine.Advance(Number(words[1]));
                else throw new FormatException();
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
                // A rejected command skips the listing, so shown keeps the numbering the user last
                // saw.
                continue;
            }
            shown = Print();
        }
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same on any locale.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Only x and y are printed, with one decimal each: (2, -2.5, 0) prints as (2.0, -2.5).
    /// </summary>
    static string Point(Vector3 p) { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", p.x, p.y); }

    /// <summary>The question text, then every active object numbered, with its sprite or text,
    /// position, scale when not 1, what it takes, and a line's ends and colour.</summary>
    static GameObject[] Print()
    {
        GameObject[] shown = UnityEngine.Object.FindObjectsOfType<GameObject>();
        // This needs an active object named Question that has a TextMeshProUGUI; the scene builds
        // one at the root.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "--- {0:0.0} s: {1}", Time.time, GameObject.Find("Question").GetComponent<TextMeshProUGUI>().text));
        for (int i = 0; i < shown.Length; i++)
        {
            GameObject go = shown[i];
            Image image = go.GetComponent<Image>();
            Button button = go.GetComponent<Button>();
            BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
            // Tap targets and draggables carry their label on a child, such as a match word's Word
            // text, so their children are searched.
            TextMeshProUGUI text = button || collider ? go.GetComponentInChildren<TextMeshProUGUI>() : go.GetComponent<TextMeshProUGUI>();
            LineRenderer lineRenderer = go.GetComponent<LineRenderer>();
            // Only x is checked and printed, so a bubble grown halfway shows " scale 0.50".
            Vector3 scale = go.transform.localScale;
            Console.WriteLine("{0,3} {1} {2}{3}{4}{5}{6}{7}{8}", i + 1, go.name, Point(go.transform.position),
                image && image.sprite ? " sprite " + image.sprite.name : "",
                text && go.name != "Question" ? " \"" + text.text + "\"" : "",
                scale.x != 1 ? string.Format(CultureInfo.InvariantCulture, " scale {0:0.00}", scale.x) : "",
                button && button.enabled ? " [tap]" : "",
                collider && collider.enabled && go.GetComponent<DragScript>().enabled ? " [drag]" : "",
                lineRenderer ? " from " + Point(lineRenderer.GetPosition(0)) + " to " + Point(lineRenderer.GetPosition(1))
                    + " colour " + string.Join(",", lineRenderer.startColor.r, lineRenderer.startColor.g, lineRenderer.startColor.b) : "");
        }
        // The array is returned so Main resolves the next command's numbers against exactly what
        // was printed.
        return shown;
    }
}
