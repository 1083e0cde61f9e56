/*
 * Runs a draw-a-line matching round on the "NumberMatchGame" message. Four images with distinct
 * random picks are shuffled among four fixed positions, while four labels keep their places and
 * show the matching number words. Pointer messages drive the rest in order: Down starts a line at
 * the pressed object and records its pair index, Drag stretches that line to the pointer, and Up
 * judges the release by its distance to the partner object. Those handlers share selectedBtn,
 * objectname, the lineObject slots and the counters. After four matches, endGame restores the
 * layout, removes every line and hands on through GameDecider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.ootii.Messages;
using System;
using TMPro;

public class NumberMatchGame : MonoBehaviour
{
	public GameObject [] textPros;
	public GameObject [] imageObjects;
	public Sprite [] imageSprites;
	public Color32 linecolorl;
	public Color32 wrongColor;
	public Color32 CorrectColor;
	public TextMeshProUGUI questionText;
	public GameObject linePrefab;

	/// <summary>
	/// Indexed by the same random value that picks the sprite, so imageSprites entry n is labelled
	/// with word n, and imageSprites may hold at most eleven entries.
	/// </summary>
	string[] numberName = new string [11]{
		"Zero",
		"One",
		"Two",
		"Three",
		"Four",
		"Five",
		"Six",
		"Seven",
		"Eight",
		"Nine",
		"Ten"};
	Vector3[] btnPos;
	int [] pickArrayNum; 
	int selectedBtn;

	/// <summary>
	/// crrectNum counts matched pairs. numLine is the lineObject slot of the line being drawn and
	/// advances only on a match.
	/// </summary>
	int crrectNum;
	int numLine;
	GameObject[] lineObject;
	GameObject lineGroup;
	string objectname;

	void OnEnable (){
		MessageDispatcher.AddListener ("NumberMatchGame",OnNumberMatchGame);
		MessageDispatcher.AddListener ("NumberMatchGameUp",OnNumberMatchGameUp);
		MessageDispatcher.AddListener ("NumberMatchGameDrag",OnNumberMatchGameDrag);
		MessageDispatcher.AddListener ("NumberMatchGameDown",OnNumberMatchGameDown);
	}



	void OnDisable (){
		MessageDispatcher.RemoveListener ("NumberMatchGame",OnNumberMatchGame);
		MessageDispatcher.RemoveListener ("NumberMatchGameUp",OnNumberMatchGameUp);
		MessageDispatcher.RemoveListener ("NumberMatchGameDrag",OnNumberMatchGameDrag);
		MessageDispatcher.RemoveListener ("NumberMatchGameDown",OnNumberMatchGameDown);
	}

	void OnNumberMatchGame (IMessage rMessage){
		
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

		// These arrays hold four entries. The pick loop below runs over imageObjects.Length, so
		// imageObjects must hold exactly four.
		pickArrayNum = new int [4];
		btnPos = new Vector3[4];
		lineObject = new GameObject[4];
		crrectNum = 0;
		numLine = 0;

		// Positions are captured before the shuffle so endGame can put the images back.
		btnPos [0] = imageObjects [0].transform.position;
		btnPos [1] = imageObjects [1].transform.position;
		btnPos [2] = imageObjects [2].transform.position;
		btnPos [3] = imageObjects [3].transform.position;

		questionText.text = "Draw a line to match the numbers";

		// Every line is parented here so endGame can remove them all with one Destroy.
		lineGroup = new GameObject ("line group");

		// Values 0 to 11 fall into four groups of three, one per layout, and only the images move.
		// For example, 2 keeps images 0 and 3 in place and swaps 1 and 2.
		int ranLayout = UnityEngine.Random.Range (0, 12);

		if (ranLayout == 0 || ranLayout == 10 || ranLayout == 5) {
			imageObjects [0].transform.position = btnPos [3];
			imageObjects [1].transform.position = btnPos [2];
			imageObjects [2].transform.position = btnPos [0];
			imageObjects [3].transform.position = btnPos [1];
		}else if(ranLayout == 1 || ranLayout == 8 || ranLayout == 4){
			imageObjects [0].transform.position = btnPos [3];
			imageObjects [1].transform.position = btnPos [1];
			imageObjects [2].transform.position = btnPos [2];
			imageObjects [3].transform.position = btnPos [0];
		}else if(ranLayout == 2 || ranLayout == 7 || ranLayout == 9){
			imageObjects [0].transform.position = btnPos [0];
			imageObjects [1].transform.position = btnPos [2];
			imageObjects [2].transform.position = btnPos [1];
			imageObjects [3].transform.position = btnPos [3];
		}else if(ranLayout == 3 || ranLayout == 6 || ranLayout == 11){
			imageObjects [0].transform.position = btnPos [2];
			imageObjects [1].transform.position = btnPos [1];
			imageObjects [2].transform.position = btnPos [3];
			imageObjects [3].transform.position = btnPos [0];
		}


		// Redraws all four picks until no two are equal; imageSprites needs at least four entries
		// or this never ends.
		do{
			for (int i = 0; i < imageObjects.Length; i++) {
				pickArrayNum [i] = UnityEngine.Random.Range (0, imageSprites.Length);
			}
		} while(pickArrayNum[0] == pickArrayNum[1] ||
			pickArrayNum[0] == pickArrayNum[2] ||
			pickArrayNum[0] == pickArrayNum[3] ||
			pickArrayNum[1] == pickArrayNum[2] ||
			pickArrayNum[1] == pickArrayNum[3] ||
			pickArrayNum[2] == pickArrayNum[3]);


		imageObjects [0].GetComponent<Image> ().sprite = imageSprites [pickArrayNum [0]];
		imageObjects [1].GetComponent<Image> ().sprite = imageSprites [pickArrayNum [1]];
		imageObjects [2].GetComponent<Image> ().sprite = imageSprites [pickArrayNum [2]];
		imageObjects [3].GetComponent<Image> ().sprite = imageSprites [pickArrayNum [3]];

		textPros [0].GetComponentInChildren<TextMeshProUGUI> ().text = numberName [pickArrayNum [0]];
		textPros [1].GetComponentInChildren<TextMeshProUGUI> ().text = numberName [pickArrayNum [1]];
		textPros [2].GetComponentInChildren<TextMeshProUGUI> ().text = numberName [pickArrayNum [2]];
		textPros [3].GetComponentInChildren<TextMeshProUGUI> ().text = numberName [pickArrayNum [3]];

		// Colliders are switched back on because each match switches a pair off.
		textPros [0].GetComponent<BoxCollider2D> ().enabled = true;
		textPros [1].GetComponent<BoxCollider2D> ().enabled = true;
		textPros [2].GetComponent<BoxCollider2D> ().enabled = true;
		textPros [3].GetComponent<BoxCollider2D> ().enabled = true;

		imageObjects [0].GetComponent<BoxCollider2D> ().enabled = true;
		imageObjects [1].GetComponent<BoxCollider2D> ().enabled = true;
		imageObjects [2].GetComponent<BoxCollider2D> ().enabled = true;
		imageObjects [3].GetComponent<BoxCollider2D> ().enabled = true;

		StartCoroutine (delaychange ());

		string[] details = new string[]{ "NumberMatchGame", null};
		MessageDispatcher.SendMessage(this, "QuestionAudio", details, 0f);
	}

	/// <summary>
	/// Waits 0.3 seconds, then sets every label collider to 121 by 50.
	/// </summary>
	IEnumerator delaychange(){

		yield return new WaitForSeconds (0.3f);

		textPros [0].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);
		textPros [1].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);
		textPros [2].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);
		textPros [3].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);

	}


	void OnNumberMatchGameUp (IMessage rMessage){
		// The target is the partner of the pressed object: the label when the press began on an
		// image, and the image when it began on a label, both at index selectedBtn.
		Vector3 pointerPos = (Vector3)rMessage.Data;

		float distanceToGoal = 0;

		if(objectname == "image"){
			distanceToGoal = Vector2.Distance(pointerPos, textPros[selectedBtn].transform.position);
		}else if(objectname == "button"){
			distanceToGoal = Vector2.Distance(pointerPos, imageObjects[selectedBtn].transform.position);
		}

		// A release within one world unit of the target counts as a match, and Vector2.Distance
		// ignores z. If objectname is neither value, the distance stays 0 and the release also
		// counts.
		if(distanceToGoal < 1f){
			// A matched pair can no longer be pressed, which caps matches at four, so numLine
			// never runs past the last lineObject slot.
			textPros [selectedBtn].GetComponent<BoxCollider2D> ().enabled = false;
			imageObjects [selectedBtn].GetComponent<BoxCollider2D> ().enabled = false;
			MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0F);
			MessageDispatcher.SendMessage (this, "OnParticle", textPros [selectedBtn].transform.position, 0f);
			MessageDispatcher.SendMessage (this, "OnParticle", imageObjects [selectedBtn].transform.position, 0f);
			MessageDispatcher.SendMessage (this, "OnCorrect", 1, 0f);
			MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0f);
			lineObject[numLine].GetComponent<LineRenderer> ().SetColors (CorrectColor, CorrectColor);
			crrectNum++;
			numLine++;
			if(crrectNum == 4){
				StartCoroutine (endGame ());
			}
		}
		else{
			MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0F);
			MessageDispatcher.SendMessage (this, "OnWrong", 1, 0f);
			MessageDispatcher.SendMessage (this, "NegativeAudio", 1, 0f);
			// numLine stays put, so the next Down reuses this slot.
			Destroy (lineObject [numLine]);
		}
	}

	void OnNumberMatchGameDrag (IMessage rMessage){
		Vector3 pointerPos = (Vector3)rMessage.Data;
		// Skips drags with no live line, such as before any press or after a missed line was
		// destroyed.
		if (lineObject [numLine]) {
			LineRenderer line = lineObject [numLine].GetComponent<LineRenderer> ();
			line.SetPosition (1, new Vector3(pointerPos.x, pointerPos.y,-2));
		}
	}

	void OnNumberMatchGameDown (IMessage rMessage){
		GameObject rData = (GameObject)rMessage.Data;
		// The pressed object's DragScript gives its kind through name and its pair index through
		// spriteNumber.
		objectname = rData.GetComponent<DragScript>().name;
		selectedBtn = rData.GetComponent<DragScript> ().spriteNumber;
		lineObject [numLine] = Instantiate (linePrefab,rData.transform .position, Quaternion.identity);
		LineRenderer line = lineObject [numLine].GetComponent<LineRenderer> ();

		// Both ends start at the pressed object at z -2; Drag moves only the second end.
		line.SetPosition (0, new Vector3(rData.transform.position.x, rData.transform.position.y,-2)) ;
		line.SetPosition (1, new Vector3(rData.transform.position.x, rData.transform.position.y,-2));

		lineObject [numLine].transform.parent = lineGroup.transform;
	}

	IEnumerator endGame (){
		yield return new WaitForSeconds (2f);
		// After two seconds the images return to their captured positions, so the next round
		// captures and shuffles from the same layout.
		imageObjects [0].transform.position = btnPos [0];
		imageObjects [1].transform.position = btnPos [1];
		imageObjects [2].transform.position = btnPos [2];
		imageObjects [3].transform.position = btnPos [3];
		Destroy (lineGroup);
		textPros [3].GetComponent<BoxCollider2D> ().enabled = true;

		// GameDecider goes out with no delay, followed by QUESTIONOVER.
		MessageDispatcher.SendMessage (this, "GameDecider", 1, 0f);
		MessageDispatcher.SendMessage (this, "QUESTIONOVER",1f, 0F);
	}
}
