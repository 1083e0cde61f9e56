/*
 * Builds one level's scene in code and then loads it. Engine.Reset clears the old scene, and the
 * managers and the shared question text are made as root objects. Each game is then built under
 * its own root, with its public fields filled as the Inspector would fill them. Each game root is
 * added to GameDecider.gameList and switched off before Engine.Play. The helpers place objects by
 * scene coordinates and wire buttons and draggables to the games by index or message name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Builds the scene in code as Unity would load it, with the fields the Inspector would set, then
/// loads it. Every game is a root object holding its own parts; the question text is shared.
/// Sprites are blank placeholders that carry only their names.
/// </summary>
public static class Scene
{
    /// <summary>
    /// White is used for the line prefab and the match games' lines, and it is also the first
    /// bubble text colour.
    /// </summary>
    public static readonly Color32 LineColor = new Color32(255, 255, 255, 255);
    public static readonly Color32 CorrectColor = new Color32(0, 200, 0, 255);
    public static readonly Color32 WrongColor = new Color32(220, 0, 0, 255);

    static Sprite[] Sprites(IEnumerable<string> names)
    {
        // Each sprite carries only a name, and games read it; SpellGame takes the word to spell
        // from it.
        return names.Select(name => new Sprite { name = name }).ToArray();
    }

    static Sprite[] Sprites(params string[] names) { return Sprites((IEnumerable<string>)names); }

    static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        // The position is set before parenting, so x and y are scene coordinates, and children get
        // the coordinates of the spot they sit on.
        go.transform.position = new Vector3(x, y, 0);
        if (parent) go.transform.parent = parent.transform;
        return go;
    }

    static Image Picture(string name, GameObject parent, float x, float y)
    {
        return Make(name, parent, x, y).AddComponent<Image>();
    }

    static TextMeshProUGUI Text(string name, GameObject parent, float x, float y)
    {
        return Make(name, parent, x, y).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>Pictures in a row, 2 apart, centred.</summary>
    static GameObject[] Row(GameObject parent, string name, int count, float y)
    {
        // The formula x = 2i - count + 1 gives -4, -2, 0, 2 and 4 for a count of 5.
        return Enumerable.Range(0, count).Select(i => Picture(name, parent, 2 * i - count + 1, y).gameObject).ToArray();
    }

    /// <summary>Three buttons wired to tap(index); the picture is on a child named "Image" or on the
    /// button itself.</summary>
    static GameObject[] Choices(GameObject parent, Action<int> tap, bool childImage)
    {
        GameObject[] choices = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The index is copied on each pass so each listener passes its own value; capturing i
            // would hand every button the final value 3.
            int index = i;
            // The choices sit at x -4, 0 and 4, at y -2. With childImage the button is empty and
            // its picture is a child at the same spot.
            choices[i] = childImage ? Make("Choice", parent, 4 * i - 4, -2) : Picture("Choice", parent, 4 * i - 4, -2).gameObject;
            if (childImage) Picture("Image", choices[i], 4 * i - 4, -2);
            choices[i].AddComponent<Button>().onClick.AddListener(() => tap(index));
        }
        return choices;
    }

    /// <summary>A draggable object: a tile sends messageName with its index when let go; a match
    /// item sends messageName plus Down, Drag and Up.</summary>
    static GameObject Draggable(string name, GameObject parent, float x, float y, string messageName, int index, bool matchItem)
    {
        GameObject go = Picture(name, parent, x, y).gameObject;
        // Engine.Drag needs this collider to be present and enabled.
        go.AddComponent<BoxCollider2D>();
        DragScript drag = go.AddComponent<DragScript>();
        drag.messageName = messageName;
        drag.spriteNumber = index;
        drag.matchItem = matchItem;
        return go;
    }

    static GameObject[] Tiles(GameObject parent, string messageName, int count)
    {
        // Tile i reports i on release, and SpellGame uses that number as its btnObject index, so
        // the array must keep this order.
        return Enumerable.Range(0, count).Select(i => Draggable("Tile", parent, 2 * i - count + 1, -2.5f, messageName, i, false)).ToArray();
    }

    /// <summary>Builds and loads the scene for a level; the first frame starts it.</summary>
    public static GameDecider Build(int level)
    {
        Engine.Reset();
        // The sprites are named 0 to 10, eleven in all, and a to z.
        Sprite[] numbers = Sprites(Enumerable.Range(0, 11).Select(n => n.ToString()));
        Sprite[] letters = Sprites(Enumerable.Range('a', 26).Select(c => ((char)c).ToString()));
        Sprite[] pictures = Sprites("apple", "cat", "dad", "fish", "sun");
        Sprite[] patterns = Sprites("dot", "stripe", "zigzag", "wave", "check");
        Sprite questionMark = Sprites("?")[0];

        GameDecider decider = Make("GameDecider", null, 0, 0).AddComponent<GameDecider>();
        decider.gameBoard = Make("GameBoard", null, 0, 0);
        decider.oblong = Make("Oblong", null, 0, 0);
        Make("MainAppManager", null, 0, 0).AddComponent<MainAppManager>().levelNumber = level;
        Make("AdManager", null, 0, 0).AddComponent<AdManager>();
        Make("MusicManager", null, 0, 0).AddComponent<AudioSource>();
        TextMeshProUGUI question = Text("Question", null, 0, 4.5f);
        GameObject prefabs = Make("Prefabs", null, 0, 0);
        // The holder is inactive, so the line template never shows in a listing and is only handed
        // to the match games.
        prefabs.SetActive(false);
        GameObject linePrefab = Make("Line", prefabs, 0, 0);
        linePrefab.AddComponent<LineRenderer>().SetColors(LineColor, LineColor);

        decider.gameList = new List<GameObject>();
        GameObject root = Make("BubbleGame", null, 0, 0);
        BubbleGame bubbles = root.AddComponent<BubbleGame>();
        bubbles.questionText = question;
        bubbles.bubbles = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            int index = i;
            // Seven columns run from x -6 to 6; for bubble 9, i % 7 is 2, so it sits at x -2.
            float x = 2 * (i % 7) - 6;
            GameObject bubble = Make("Bubble", root, x, -6);
            // Zero scale hides the bubble until the grow tween brings it to 1 over one second.
            bubble.transform.localScale = new Vector3(0, 0, 1);
            bubble.AddComponent<Button>().onClick.AddListener(() => bubbles.bubblePop(index));
            DOTweenPath path = bubble.AddComponent<DOTweenPath>();
            // Two legs of 3 seconds each: the bubble rises from y -6 to 0 while drifting 1 unit
            // right, then goes back to x at y 6.
            path.wps = new List<Vector3> { new Vector3(x, -6, 0), new Vector3(x + 1, 0, 0), new Vector3(x, 6, 0) };
            path.duration = 6;
            path.onComplete.AddListener(() => bubbles.bubbleComplete(index));
            DOTweenAnimation grow = bubble.AddComponent<DOTweenAnimation>();
            grow.endValueV3 = new Vector3(1, 1, 1);
            grow.duration = 1;
            Text("Number", bubble, x, -6);
            bubbles.bubbles[i] = bubble;
        }
        bubbles.bobbleScore = Make("Score", root, 0, 8);
        bubbles.popText = Text("PopText", bubbles.bobbleScore, 0, 8);
        bubbles.TextColor = new[] { LineColor, CorrectColor, WrongColor, new Color32(0, 0, 220, 255), new Color32(220, 160, 0, 255) };
        decider.gameList.Add(root);

        // The rest are added in a fixed order: gameList ends with twelve roots, BubbleGame first
        // and PatternGame last.
        decider.gameList.Add(ChoiceGame<SizeGame>(numbers, question));
        decider.gameList.Add(ChoiceGame<MostLeastGame>(numbers, question));

        root = Make("MissingNumGame", null, 0, 0);
        MissingNumGame missing = root.AddComponent<MissingNumGame>();
        missing.imagesObject = Row(root, "Number", 5, 1);
        missing.btnObject = Tiles(root, "dropNumber", 5);
        missing.spriteNum = numbers;
        missing.missingBox = questionMark;
        missing.questionText = question;
        decider.gameList.Add(root);

        decider.gameList.Add(PatternGame<NextPatternGame>(patterns, questionMark, question));

        // Each message name is the exact string the tiles send on release; SpellGame listens for
        // SpellDrop.
        decider.gameList.Add(LetterGame<FirstLetterGame>("FistLetterDrop", 5, pictures, letters, question));
        decider.gameList.Add(LetterGame<SpellGame>("SpellDrop", 6, pictures, letters, question));
        decider.gameList.Add(MatchGame<ShapeGame>(Sprites("circle", "square", "triangle", "star", "heart"), question, linePrefab));
        decider.gameList.Add(MatchGame<NumberMatchGame>(numbers, question, linePrefab));
        decider.gameList.Add(MatchGame<ObjectMatchGame>(Sprites("ball", "cup", "hat", "shoe", "book"), question, linePrefab));
        decider.gameList.Add(MatchGame<ColorMatchGame>(Sprites("red", "blue", "green", "yellow", "purple"), question, linePrefab));
        decider.gameList.Add(PatternGame<PatternGame>(patterns, questionMark, question));
        // Play hasn't run yet, so switching these off calls no script. Play then skips the
        // inactive roots, so a game's Awake and OnEnable, where SpellGame adds its listeners, wait
        // until the game is activated.
        foreach (GameObject game in decider.gameList) game.SetActive(false);

        Engine.Play();
        return decider;
    }

    /// <summary>Three buttons, each with its picture on a child named "Image".</summary>
    static GameObject ChoiceGame<T>(Sprite[] numbers, TextMeshProUGUI question) where T : MonoBehaviour, new()
    {
        GameObject root = Make(typeof(T).Name, null, 0, 0);
        // dynamic fills fields by name on any game type; a member that T lacks fails only at run
        // time.
        dynamic game = root.AddComponent<T>();
        game.textQuestion = question;
        game.spriteNum = numbers;
        game.bubbles = Choices(root, i => game.checkifCorrect(i), true);
        return root;
    }

    /// <summary>A picture, its word, which is the drop target, and letter tiles below.</summary>
    static GameObject LetterGame<T>(string messageName, int tiles, Sprite[] pictures, Sprite[] letters, TextMeshProUGUI question) where T : MonoBehaviour, new()
    {
        GameObject root = Make(typeof(T).Name, null, 0, 0);
        dynamic game = root.AddComponent<T>();
        game.btnObject = Tiles(root, messageName, tiles);
        game.imagesQuestion = pictures;
        game.letterImages = letters;
        // This text is both the blank word and the drop target. SpellGame takes a tile let go less
        // than 1 unit from it, so tiles starting at y -2.5 must be dragged up to about (0, 1).
        TextMeshProUGUI word = Text("Word", root, 0, 1);
        game.textmissing = word;
        game.dropBtn = word.gameObject;
        game.textQuestion = question;
        game.frameImage = Picture("Picture", root, 0, 3);
        return root;
    }

    static GameObject PatternGame<T>(Sprite[] patterns, Sprite questionMark, TextMeshProUGUI question) where T : MonoBehaviour, new()
    {
        GameObject root = Make(typeof(T).Name, null, 0, 0);
        dynamic game = root.AddComponent<T>();
        game.displayObject = Row(root, "Pattern", 5, 1);
        game.buttonImages = Choices(root, i => game.checkIfCorrect(i), false);
        game.patternImages = patterns;
        game.questionmark = questionMark;
        game.questionText = question;
        return root;
    }

    /// <summary>Words on the right named "button", pictures on the left named "image"; item i of
    /// each side is pair i.</summary>
    static GameObject MatchGame<T>(Sprite[] sprites, TextMeshProUGUI question, GameObject linePrefab) where T : MonoBehaviour, new()
    {
        // The type name doubles as the message prefix, so a ShapeGame item sends ShapeGameDown,
        // ShapeGameDrag and ShapeGameUp.
        string name = typeof(T).Name;
        GameObject root = Make(name, null, 0, 0);
        dynamic game = root.AddComponent<T>();
        // Words sit at x 3 and pictures at x -3, each at y 2, 0.5, -1 and -2.5. Equal index means
        // equal height, and spriteNumber i marks pair i.
        GameObject[] words = Enumerable.Range(0, 4).Select(i => Draggable("button", root, 3, 2 - 1.5f * i, name, i, true)).ToArray();
        // Each word's label is a child at the same point, and Print finds it through its child
        // search.
        foreach (GameObject word in words) Text("Word", word, 3, word.transform.position.y);
        game.textPros = words;
        game.imageObjects = Enumerable.Range(0, 4).Select(i => Draggable("image", root, -3, 2 - 1.5f * i, name, i, true)).ToArray();
        game.imageSprites = sprites;
        game.linecolorl = LineColor;
        game.wrongColor = WrongColor;
        game.CorrectColor = CorrectColor;
        game.questionText = question;
        game.linePrefab = linePrefab;
        return root;
    }
}
