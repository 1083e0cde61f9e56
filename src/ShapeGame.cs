/*
 * Runs a draw-a-line matching round. Four pictures on the left each pair with a text label on the
 * right that shows that picture's sprite name, and the pictures are moved to shuffled spots so the
 * pairs don't line up. Pointer input arrives as three messages in order: ShapeGameDown starts a
 * line from the touched object, ShapeGameDrag stretches it, and ShapeGameUp judges it. A line
 * released within one world unit of the partner with the same index is kept and colored; otherwise
 * it is destroyed. After four matches, endGame restores the layout, removes all lines and reports
 * the round over.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;
public class ShapeGame : MonoBehaviour {

    public GameObject[] textPros; //gos on the right
    public GameObject[] imageObjects; //gos on the left
    public Sprite[] imageSprites; 
    public Color32 linecolorl;
    public Color32 wrongColor;
    public Color32 CorrectColor;
    public TextMeshProUGUI questionText;
    public GameObject linePrefab;

    private Vector3[] btnPos;
    private Vector3[] btnPos1;
    /// <summary>
    /// Sprite index shown by each picture, kept distinct by the draw loop in OnShapeGame.
    /// </summary>
    private int[] pickArrayNum;
    /// <summary>
    /// Pair index of the object the current drag started on, read from its DragScript.spriteNumber.
    /// </summary>
    private int selectedBtn;
    /// <summary>
    /// Count of matched pairs; the round ends when it reaches 4.
    /// </summary>
    private int crrectNum;
    /// <summary>
    /// Slot in lineObject for the line being drawn. It advances only on a match, so a missed line's
    /// slot is reused.
    /// </summary>
    private int numLine;
    private GameObject[] lineObject;
    /// <summary>
    /// Parent of every line drawn this round, so endGame can remove them all with one Destroy.
    /// </summary>
    private GameObject lineGroup;
    /// <summary>
    /// Which side the drag began on, compared with "image" and "button" in OnShapeGameUp.
    /// </summary>
    private string objectname;   
	
    void OnEnable(){
        com.ootii.Messages.MessageDispatcher.AddListener("ShapeGame", OnShapeGame,true);
        com.ootii.Messages.MessageDispatcher.AddListener("ShapeGameUp", OnShapeGameUp,true);
        com.ootii.Messages.MessageDispatcher.AddListener("ShapeGameDrag", OnShapeGameDrag,true);
        com.ootii.Messages.MessageDispatcher.AddListener("ShapeGameDown", OnShapeGameDown,true);
        
	}
    void OnDisable()
    {
        com.ootii.Messages.MessageDispatcher.RemoveListener("ShapeGame", OnShapeGame, true);
        com.ootii.Messages.MessageDispatcher.RemoveListener("ShapeGameUp", OnShapeGameUp, true);
        com.ootii.Messages.MessageDispatcher.RemoveListener("ShapeGameDrag", OnShapeGameDrag, true);
        com.ootii.Messages.MessageDispatcher.RemoveListener("ShapeGameDown", OnShapeGameDown, true);
    }

    void OnShapeGame(com.ootii.Messages.IMessage rMessage) {
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
        pickArrayNum = new int[4];
        btnPos = new Vector3[4];
        lineObject = new GameObject[4];
        crrectNum = 0;
        numLine = 0;
        // Saved before the shuffle below so endGame can put each picture back.
        btnPos[0] = imageObjects[0].transform.position;
        btnPos[1] = imageObjects[1].transform.position;
        btnPos[2] = imageObjects[2].transform.position;
        btnPos[3] = imageObjects[3].transform.position;
        questionText.text = "Draw a line to match the shapes";
        // Created anew each round; endGame destroys the previous round's group.
        lineGroup = new GameObject("line group");

        // Values 0 to 11, with three per layout, so the four arrangements are equally likely. For
        // example, 5 moves picture 0 to slot 3's position and picture 2 to slot 0's.
        int ranLayout = UnityEngine.Random.Range(0, 12);
        //position changer
        if (ranLayout == 0 || ranLayout == 10 || ranLayout == 5) {
            imageObjects[0].transform.position = btnPos[3];
            imageObjects[1].transform.position = btnPos[2];
            imageObjects[2].transform.position = btnPos[0];
            imageObjects[3].transform.position = btnPos[1];
        }
        else if (ranLayout == 1 || ranLayout == 8 || ranLayout == 4) {
            imageObjects[0].transform.position = btnPos[3];
            imageObjects[1].transform.position = btnPos[1];
            imageObjects[2].transform.position = btnPos[2];
            imageObjects[3].transform.position = btnPos[0];
        }
        else if (ranLayout == 2 || ranLayout == 7 || ranLayout == 9) {
            imageObjects[0].transform.position = btnPos[0];
            imageObjects[1].transform.position = btnPos[2];
            imageObjects[2].transform.position = btnPos[1];
            imageObjects[3].transform.position = btnPos[3];
        }
        else if (ranLayout == 3 || ranLayout == 6 || ranLayout == 11) {
            imageObjects[0].transform.position = btnPos[2];
            imageObjects[1].transform.position = btnPos[1];
            imageObjects[2].transform.position = btnPos[3];
            imageObjects[3].transform.position = btnPos[0];
        }
        // The loop runs to imageObjects.Length but pickArrayNum has four slots, so this relies on
        // exactly four pictures and at least four sprites.
        do {
            for (int i = 0; i < imageObjects.Length; i++) {
                pickArrayNum[i] = UnityEngine.Random.Range(0, imageSprites.Length);
            }
        } while (pickArrayNum[0] == pickArrayNum[1] || pickArrayNum[0] == pickArrayNum[2] || pickArrayNum[0] == pickArrayNum[3] || pickArrayNum[1] == pickArrayNum[2] || pickArrayNum[1] == pickArrayNum[3] || pickArrayNum[2] == pickArrayNum[3]);
        imageObjects[0].GetComponent<UnityEngine.UI.Image>().sprite = imageSprites[pickArrayNum[0]];
        imageObjects[1].GetComponent<UnityEngine.UI.Image>().sprite = imageSprites[pickArrayNum[1]];
        imageObjects[2].GetComponent<UnityEngine.UI.Image>().sprite = imageSprites[pickArrayNum[2]];
        imageObjects[3].GetComponent<UnityEngine.UI.Image>().sprite = imageSprites[pickArrayNum[3]];
        // Label i shows the name of picture i's sprite. Labels keep their places while the
        // pictures moved, which is what the player must untangle.
        textPros[0].GetComponentInChildren<TextMeshProUGUI>().text = imageObjects[0].GetComponent<UnityEngine.UI.Image>().sprite.name;
        textPros[1].GetComponentInChildren<TextMeshProUGUI>().text = imageObjects[1].GetComponent<UnityEngine.UI.Image>().sprite.name;
        textPros[2].GetComponentInChildren<TextMeshProUGUI>().text = imageObjects[2].GetComponent<UnityEngine.UI.Image>().sprite.name;
        textPros[3].GetComponentInChildren<TextMeshProUGUI>().text = imageObjects[3].GetComponent<UnityEngine.UI.Image>().sprite.name;

        // Re-enables colliders that matches switched off in the previous round.
        textPros[0].GetComponent<BoxCollider2D>().enabled = true;
        textPros[1].GetComponent<BoxCollider2D>().enabled = true;
        textPros[2].GetComponent<BoxCollider2D>().enabled = true;
        textPros[3].GetComponent<BoxCollider2D>().enabled = true;
        imageObjects[0].GetComponent<BoxCollider2D>().enabled = true;
        imageObjects[1].GetComponent<BoxCollider2D>().enabled = true;
        imageObjects[2].GetComponent<BoxCollider2D>().enabled = true;
        imageObjects[3].GetComponent<BoxCollider2D>().enabled = true;

        string[] param = {"ShapeGame", null};
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "QuestionAudio", param, 0);
        StartCoroutine(delaychange());
    }
    /// <summary>
    /// After a 0.3 second wait, sets every label collider to 121 by 50.
    /// </summary>
    IEnumerator delaychange() {
        yield return new WaitForSeconds(0.3f);
        textPros[0].GetComponent<BoxCollider2D>().size = new Vector2(121, 50);
        textPros[1].GetComponent<BoxCollider2D>().size = new Vector2(121, 50);
        textPros[2].GetComponent<BoxCollider2D>().size = new Vector2(121, 50);
        textPros[3].GetComponent<BoxCollider2D>().size = new Vector2(121, 50);
    }
    void OnShapeGameUp(com.ootii.Messages.IMessage rMessage) {
        // The data here is the release point, unlike ShapeGameDown, whose data is the touched
        // GameObject.
        Vector3 pointerPos = (Vector3)rMessage.Data;
        float dist = 0f;
        // A drag from a picture must end on the label with the same index, and a drag from a
        // button must end on the picture with that index. Any other objectname leaves dist at 0,
        // which counts as a match.
        if (objectname == "image") {
            dist = Vector2.Distance(pointerPos, textPros[selectedBtn].transform.position);
        }
        else if (objectname == "button") {
            dist = Vector2.Distance(pointerPos, imageObjects[selectedBtn].transform.position);
        }
        // Distance is in world units and measured in 2D, so z is ignored.
        if (dist < 1) {
            // Disabling both colliders takes this pair out of play.
            textPros[selectedBtn].GetComponent<BoxCollider2D>().enabled = false;
            imageObjects[selectedBtn].GetComponent<BoxCollider2D>().enabled = false;
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "OnParticle", textPros[selectedBtn].transform.position, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "OnParticle", imageObjects[selectedBtn].transform.position, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "OnCorrect", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "PositiveAudio", 1, 0);
            // Keeps this line and moves to the next slot, so four matches fill all four slots.
            lineObject[numLine].GetComponent<LineRenderer>().SetColors(CorrectColor, CorrectColor);
            crrectNum++;
            numLine++;
            if (crrectNum == 4) {
                StartCoroutine(endGame());
            }
        }
        else {
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "OnWrong", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "NegativeAudio", 1, 0);
            // numLine stays put, so the next ShapeGameDown overwrites this slot.
            Destroy(lineObject[numLine]);
        }
    }
    void OnShapeGameDrag(com.ootii.Messages.IMessage rMessage) {
        Vector3 pointerPos = (Vector3)rMessage.Data;
        // Unity treats a destroyed or unset object as false, so dragging after a miss or a match,
        // before a new press, does nothing.
        if (lineObject[numLine]) {
            LineRenderer line = lineObject[numLine].GetComponent<LineRenderer>();
            // Only the far end follows the pointer; z of -2 matches the start point set in
            // OnShapeGameDown.
            line.SetPosition(1, new Vector3(pointerPos.x, pointerPos.y, -2));
        }
    }
    void OnShapeGameDown(com.ootii.Messages.IMessage rMessage) {
        GameObject rData = (GameObject)rMessage.Data;
        objectname = rData.GetComponent<DragScript>().name;
        selectedBtn = rData.GetComponent<DragScript>().spriteNumber;
        // Both ends start on the touched object, so the line has zero length until the first drag.
        lineObject[numLine] = Instantiate(linePrefab, rData.transform.position, Quaternion.identity);
        LineRenderer line = lineObject[numLine].GetComponent<LineRenderer>();
        line.SetPosition(0, new Vector3(rData.transform.position.x, rData.transform.position.y, -2));
        line.SetPosition(1, new Vector3(rData.transform.position.x, rData.transform.position.y, -2));
        // Parenting under lineGroup lets endGame clear every line at once.
        lineObject[numLine].transform.parent = lineGroup.transform;
    }
    IEnumerator endGame() {
        // The 2 second wait leaves the last colored line and effects on screen before the reset.
        yield return new WaitForSeconds(2f);
        imageObjects[0].transform.position = btnPos[0];
        imageObjects[1].transform.position = btnPos[1];
        imageObjects[2].transform.position = btnPos[2];
        imageObjects[3].transform.position = btnPos[3];
        // Destroys this round's lines together with their parent.
        Destroy(lineGroup);
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "GameDecider", 1, 0f);
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0f);
    }
}
