/*
 * Runs one round of a "what comes next" picture quiz each time a "PatternGame" message arrives.
 * OnPatternGame fills five display slots with an A, B, A, B, ? sequence and three answer buttons,
 * one of which shows A, and stores the right button's index in answerPick. checkIfCorrect is
 * called with a button index. On a right pick it tweens that button into the ? slot, and
 * MyCallback then reveals the answer, restores the button positions saved at round start and
 * reports the round as over. Results leave this class only as dispatcher messages.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
public class PatternGame : MonoBehaviour {

    public GameObject[] displayObject;
    public GameObject[] buttonImages;
    public Sprite[] patternImages;
    public Sprite questionmark;
    public TextMeshProUGUI questionText;
    /// <summary>
    /// Button positions saved at the start of a round, which MyCallback uses to undo the tween
    /// toward the ? slot.
    /// </summary>
    private Vector3[] btnPos;
    /// <summary>
    /// Sprite indices for the three buttons, drawn as distractors before one is replaced by the
    /// answer.
    /// </summary>
    private int[] ranPick;
    private int answerPick;
    private int pattern1;
    private int pattern2;

    void OnEnable() {
        com.ootii.Messages.MessageDispatcher.AddListener("PatternGame", OnPatternGame,true);
    }

    void OnDisable() {
        com.ootii.Messages.MessageDispatcher.RemoveListener("PatternGame", OnPatternGame, true);
    }

    void OnPatternGame(com.ootii.Messages.IMessage rMessage) {

        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
        ranPick = new int[3];
        btnPos = new Vector3[3];
        buttonImages[0].SetActive(true);
        buttonImages[1].SetActive(true);
        buttonImages[2].SetActive(true);

        btnPos[0] = buttonImages[0].transform.position;
        btnPos[1] = buttonImages[1].transform.position;
        btnPos[2] = buttonImages[2].transform.position;

        // Range with int bounds excludes 9, so the value is 0 to 8. Each button index gets three
        // of those values, so every button is equally likely to hold the answer; for example, 5
        // gives answerPick 0.
        int ranAnswer = UnityEngine.Random.Range(0, 9);
        if (ranAnswer == 0 || ranAnswer == 8 || ranAnswer == 5) { answerPick = 0; }
        else if (ranAnswer == 1 || ranAnswer == 7 || ranAnswer == 4) { answerPick = 1; }
        else if (ranAnswer == 2 || ranAnswer == 6 || ranAnswer == 3) { answerPick = 2; }

        questionText.text = "Which one is next in the pattern?";
        // Redraws until the two sequence sprites and the three button sprites are all different,
        // so patternImages must hold at least five sprites or this loop never ends.
        do  {		
	    	for (int i = 0; i < 3; i++) { ranPick[i] = UnityEngine.Random.Range(0, patternImages.Length); }
	    	pattern1 = UnityEngine.Random.Range (0, patternImages.Length);
	    	pattern2 = UnityEngine.Random.Range (0, patternImages.Length);
	    } while (pattern1 == pattern2
	        || ranPick [0] == ranPick [1] || ranPick [0] == ranPick [2] || ranPick [1] == ranPick [2]
	        || pattern1 == ranPick [0] || pattern2 == ranPick [0] || pattern1 == ranPick [1] || pattern2 == ranPick [1] || pattern1 == ranPick [2] || pattern2 == ranPick [2]);
        displayObject[0].GetComponent<Image>().sprite = patternImages[pattern1];
        displayObject[1].GetComponent<Image>().sprite = patternImages[pattern2];
    	displayObject[2].GetComponent<Image>().sprite = patternImages[pattern1];
    	displayObject[3].GetComponent<Image>().sprite = patternImages[pattern2];
    	displayObject[4].GetComponent<Image>().sprite = questionmark;
        // Overwrites one distractor with A, so exactly one button matches the next item and the
        // other two show sprites absent from the sequence.
        ranPick[answerPick] = pattern1;
        buttonImages[0].GetComponent<Image>().sprite = patternImages[ranPick[0]];
    	buttonImages[1].GetComponent<Image>().sprite = patternImages[ranPick[1]];
    	buttonImages[2].GetComponent<Image>().sprite = patternImages[ranPick[2]];
        string[] param = {"PatternGame", null};
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "QuestionAudio", param, 0);
    }

    public void checkIfCorrect(int num) {
        if (num == answerPick) {
            // The button stays disabled during the 1.5 second flight so it can't be tapped again,
            // and MyCallback re-enables it.
            buttonImages[num].transform.DOMove(displayObject[4].transform.position, 1.5f).OnComplete(MyCallback);
            buttonImages[num].GetComponent<Button>().enabled = false;
            for (int i = 0; i < 3; i++) { if (i != num)  { buttonImages[i].SetActive(false); } }
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "OnParticle", buttonImages[num].transform.position, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "OnCorrect", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "PositiveAudio", 1, 0);
        } else {
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "OnWrong", 1, 0);
            com.ootii.Messages.MessageDispatcher.SendMessage(this, "NegativeAudio", 1, 0);
        }
    }

    public void MyCallback() {
        // The other two buttons are already hidden, so hiding the answer too leaves only the
        // filled ? slot; the next OnPatternGame reactivates all three.
        buttonImages[answerPick].SetActive(false);
        buttonImages[answerPick].GetComponent<Button>().enabled = true;
    	displayObject[4].GetComponent<Image>().sprite = patternImages[pattern1];
        buttonImages[0].transform.position = btnPos[0];
        buttonImages[1].transform.position = btnPos[1];
        buttonImages[2].transform.position = btnPos[2];
        // Sent with a 1.5 delay argument, while QUESTIONOVER goes out with 0.
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "GameDecider", 1, 1.5f);
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0f);
    }
}
