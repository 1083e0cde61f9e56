/*
 * Runs one round of a pick-the-next-item puzzle when the "NextPatternGame" message arrives. Two
 * distinct sprites are shown as A B A B followed by a question mark, and three answer buttons get
 * distinct sprites, one of which is forced to A. checkIfCorrect receives a button index and
 * compares it with answerPick. On a right pick the button tweens onto the question mark, and
 * MyCallback then restores the board and signals the next round. answerPick and pattern1 are the
 * state shared by all three methods.
 */
using UnityEngine;
using UnityEngine.UI;
using com.ootii.Actors.AnimationControllers;
using com.ootii.Messages;
using DG.Tweening;
using System;
using TMPro;

public class NextPatternGame : MonoBehaviour
{


	public GameObject[] displayObject;
	public GameObject [] buttonImages;
	public Sprite [] patternImages;
	public Sprite questionmark;
	public TextMeshProUGUI questionText;

	/// <summary>
	/// Button home positions, captured each round so MyCallback can move the buttons back after the
	/// tween.
	/// </summary>
	private Vector3 [] btnPos;
	private int [] ranPick;
	private int answerPick;
	private int pattern1;
	private int pattern2;
	void OnEnable (){
		MessageDispatcher.AddListener ("NextPatternGame",OnNextPatternGame);
	}

	void OnDisable (){
		MessageDispatcher.RemoveListener ("NextPatternGame",OnNextPatternGame);
	}

	void OnNextPatternGame (IMessage rMessage){

		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

		ranPick = new int [3];
		btnPos = new Vector3[3];

		buttonImages [0].SetActive (true);
		buttonImages [1].SetActive (true);
		buttonImages [2].SetActive (true);

		btnPos [0] = buttonImages [0].transform.position;
		btnPos [1] = buttonImages [1].transform.position;
		btnPos [2] = buttonImages [2].transform.position;

		// Range(0, 9) yields 0 to 8, and three values map to each slot, so each button is equally
		// likely to hold the answer; for example 7 gives answerPick 1.
		int ranAnswer = UnityEngine.Random.Range (0, 9);


		if (ranAnswer == 0 || ranAnswer == 8 || ranAnswer == 5) {
			answerPick = 0;
		} else if (ranAnswer == 1 || ranAnswer == 7 || ranAnswer == 4) {
			answerPick = 1;
		} else if (ranAnswer == 2 || ranAnswer == 6 || ranAnswer == 3) {
			answerPick = 2;
		}

		questionText.text = "Which one is next in the pattern?";

		// Redraws until the two pattern sprites differ and the three button sprites differ from
		// each other and from both patterns. patternImages needs at least five sprites, or no draw
		// passes and the loop never ends.
		do{

			for (int i = 0; i < 3; i++) {
				ranPick [i] = UnityEngine.Random.Range (0, patternImages.Length);
			}

			pattern1 = UnityEngine.Random.Range (0, patternImages.Length);
			pattern2 = UnityEngine.Random.Range (0, patternImages.Length);
				
		} while (pattern1 == pattern2 || 
			ranPick [0] == ranPick [1] ||
			ranPick [0] == ranPick [2] ||
			ranPick [1] == ranPick [2] ||
			pattern1 == ranPick [0] ||
			pattern2 == ranPick [0] ||
			pattern1 == ranPick [1] ||
			pattern2 == ranPick [1] ||
			pattern1 == ranPick [2] ||
			pattern2 == ranPick [2]);

		displayObject [0].GetComponent<Image> ().sprite = patternImages [pattern1];
		displayObject [1].GetComponent<Image> ().sprite = patternImages [pattern2];
		displayObject [2].GetComponent<Image> ().sprite = patternImages [pattern1];
		displayObject [3].GetComponent<Image> ().sprite = patternImages [pattern2];
		displayObject [4].GetComponent<Image> ().sprite = questionmark;

		// The answer slot is overwritten only after the display is set, so exactly one button
		// shows the sprite that continues A B A B.
		ranPick [answerPick] = pattern1;

		buttonImages [0].GetComponent<Image> ().sprite = patternImages [ranPick [0]];
		buttonImages [1].GetComponent<Image> ().sprite = patternImages [ranPick [1]];
		buttonImages [2].GetComponent<Image> ().sprite = patternImages [ranPick [2]];

		string[] details = new string[]{ "NextPatternGame", null};
		MessageDispatcher.SendMessage(this, "QuestionAudio", details, 0f);
	}

	public void checkIfCorrect(int num){
		if(num == answerPick){
			buttonImages [num].transform.DOMove (displayObject [4].transform.position, 1.5f).OnComplete (MyCallback);
			// Disabling the Button stops a second press on the moving button during the 1.5 second
			// tween; MyCallback turns it back on.
			buttonImages [num].GetComponent<Button> ().enabled = false;

			for (int i = 0; i < 3; i++) {
				if (i != num) {
					buttonImages [i].SetActive (false);
				}
			}
			MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0F);
			MessageDispatcher.SendMessage (this, "OnParticle", buttonImages [num].transform.position, 0f);
			MessageDispatcher.SendMessage (this, "OnCorrect", 1, 0f);
			MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0f);

		} else {
			MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0F);
			MessageDispatcher.SendMessage (this, "OnWrong", 1, 0f);
			MessageDispatcher.SendMessage (this, "NegativeAudio", 1, 0f);
		}
	}

	public void MyCallback (){
		// Runs when the tween ends: it hides the answer button, fills the fifth display slot with
		// the answer sprite and returns all three buttons to their captured positions. GameDecider
		// is sent with a 1.5 second delay.
		buttonImages [answerPick].SetActive (false);
		buttonImages [answerPick].GetComponent<Button> ().enabled = true;
		displayObject [4].GetComponent<Image> ().sprite = patternImages [pattern1];
		buttonImages [0].transform.position = btnPos [0];
		buttonImages [1].transform.position = btnPos [1];
		buttonImages [2].transform.position = btnPos [2];
		MessageDispatcher.SendMessage (this, "GameDecider", 1, 1.5f);
		MessageDispatcher.SendMessage (this, "QUESTIONOVER",1f, 0F);

	}
}
