/*
 * Runs a draw-a-line matching round on the "ObjectMatchGame" message, pairing four shuffled object
 * images with four fixed labels. Each label shows the asset name of its image's sprite, so sprite
 * names are the words the player reads. Down, Drag and Up arrive in that order for each stroke.
 * They share the pressed object's kind and pair index, the line slot in use and the match count.
 * Four matches start endGame, which resets positions, clears the lines and signals GameDecider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.ootii.Messages;
using System;
using TMPro;

public class ObjectMatchGame : MonoBehaviour
{
	public GameObject [] textPros;
	public GameObject [] imageObjects;
	public Sprite [] imageSprites;
	public Color32 linecolorl;
	public Color32 wrongColor;
	public Color32 CorrectColor;
	public TextMeshProUGUI questionText;
	public GameObject linePrefab;
		
	Vector3[] btnPos;
	int [] pickArrayNum; 
	int selectedBtn;

	/// <summary>
	/// crrectNum is the number of pairs matched so far. numLine picks the lineObject slot for the
	/// current stroke and moves on only after a match.
	/// </summary>
	int crrectNum;
	int numLine;
	GameObject[] lineObject;
	GameObject lineGroup;
	string objectname;

	void OnEnable (){
		MessageDispatcher.AddListener ("ObjectMatchGame",OnObjectMatchGame);
		MessageDispatcher.AddListener ("ObjectMatchGameUp",OnObjectMatchGameUp);
		MessageDispatcher.AddListener ("ObjectMatchGameDrag",OnObjectMatchGameDrag);
		MessageDispatcher.AddListener ("ObjectMatchGameDown",OnObjectMatchGameDown);
	}



	void OnDisable (){
		MessageDispatcher.RemoveListener ("ObjectMatchGame",OnObjectMatchGame);
		MessageDispatcher.RemoveListener ("ObjectMatchGameUp",OnObjectMatchGameUp);
		MessageDispatcher.RemoveListener ("ObjectMatchGameDrag",OnObjectMatchGameDrag);
		MessageDispatcher.RemoveListener ("ObjectMatchGameDown",OnObjectMatchGameDown);
	}

	void OnObjectMatchGame (IMessage rMessage){
		
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

		// Four slots each; imageObjects must have exactly four entries because the pick loop runs
		// to imageObjects.Length.
		pickArrayNum = new int [4];
		btnPos = new Vector3[4];
		lineObject = new GameObject[4];
		crrectNum = 0;
		numLine = 0;

		// Home positions are taken before shuffling, and endGame moves the images back to them.
		btnPos [0] = imageObjects [0].transform.position;
		btnPos [1] = imageObjects [1].transform.position;
		btnPos [2] = imageObjects [2].transform.position;
		btnPos [3] = imageObjects [3].transform.position;

		questionText.text = "Draw a line to match the objects";

		// Parent for every line drawn this round, letting endGame destroy them together.
		lineGroup = new GameObject ("line group");

		// Range(0, 12) gives 0 to 11, split into four groups of three, each a fixed rearrangement
		// of the images. For example, 3 sends image 0 to slot 2 and image 3 to slot 0.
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

	
		// Repeats the draw until all four picks are distinct, so imageSprites must have at least
		// four sprites.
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



		// Labels read the sprite just assigned, so label i always names the sprite on image i.
		textPros [0].GetComponentInChildren<TextMeshProUGUI> ().text = imageObjects[0].GetComponent<Image> ().sprite.name;
		textPros [1].GetComponentInChildren<TextMeshProUGUI> ().text = imageObjects[1].GetComponent<Image> ().sprite.name;
		textPros [2].GetComponentInChildren<TextMeshProUGUI> ().text = imageObjects[2].GetComponent<Image> ().sprite.name;
		textPros [3].GetComponentInChildren<TextMeshProUGUI> ().text = imageObjects[3].GetComponent<Image> ().sprite.name;

		// Re-enabled because matched pairs had their colliders turned off.
		textPros [0].GetComponent<BoxCollider2D> ().enabled = true;
		textPros [1].GetComponent<BoxCollider2D> ().enabled = true;
		textPros [2].GetComponent<BoxCollider2D> ().enabled = true;
		textPros [3].GetComponent<BoxCollider2D> ().enabled = true;

		imageObjects [0].GetComponent<BoxCollider2D> ().enabled = true;
		imageObjects [1].GetComponent<BoxCollider2D> ().enabled = true;
		imageObjects [2].GetComponent<BoxCollider2D> ().enabled = true;
		imageObjects [3].GetComponent<BoxCollider2D> ().enabled = true;

		StartCoroutine (delaychange ());

		string[] details = new string[]{ "ObjectMatchGame", null};
		MessageDispatcher.SendMessage(this, "QuestionAudio", details, 0f);
	}


	/// <summary>
	/// After 0.3 seconds, resizes every label collider to 121 by 50.
	/// </summary>
	IEnumerator delaychange(){

		yield return new WaitForSeconds (0.3f);

		textPros [0].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);
		textPros [1].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);
		textPros [2].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);
		textPros [3].GetComponent<BoxCollider2D> ().size = new Vector2 (121, 50);

	}


	void OnObjectMatchGameUp (IMessage rMessage){
		// Up carries the pointer position. A stroke from an image is aimed at
		// textPros[selectedBtn], and a stroke from a label at imageObjects[selectedBtn].
		Vector3 pointerPos = (Vector3)rMessage.Data;

		float distanceToGoal = 0;

		if(objectname == "image"){
			distanceToGoal = Vector2.Distance(pointerPos, textPros[selectedBtn].transform.position);
		}else if(objectname == "button"){
			distanceToGoal = Vector2.Distance(pointerPos, imageObjects[selectedBtn].transform.position);
		}



		// Within one world unit, measured in x and y only, the stroke is a match. An objectname
		// other than "image" or "button" leaves the distance at 0 and is also accepted.
		if(distanceToGoal < 1f){
			// Turning off both colliders stops the pair from starting another stroke; with four
			// pairs, numLine tops out at four.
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
			// The missed line is destroyed and numLine is unchanged, so its slot is used again.
			Destroy (lineObject [numLine]);
		}
	}

	void OnObjectMatchGameDrag (IMessage rMessage){
		Vector3 pointerPos = (Vector3)rMessage.Data;
		// The existence check ignores drags when no line is live, for example after a missed line
		// was destroyed.
		if (lineObject [numLine]) {
			LineRenderer line = lineObject [numLine].GetComponent<LineRenderer> ();
			line.SetPosition (1, new Vector3(pointerPos.x, pointerPos.y,-2));
		}
	}

	void OnObjectMatchGameDown (IMessage rMessage){
		GameObject rData = (GameObject)rMessage.Data;
		// name gives which side was pressed, and spriteNumber gives the pair index checked on
		// release.
		objectname = rData.GetComponent<DragScript>().name;
		selectedBtn = rData.GetComponent<DragScript> ().spriteNumber;
		lineObject [numLine] = Instantiate (linePrefab,rData.transform .position, Quaternion.identity);
		LineRenderer line = lineObject [numLine].GetComponent<LineRenderer> ();

		// The line starts as a point at the pressed object at z -2, and Drag moves its second end.
		line.SetPosition (0, new Vector3(rData.transform.position.x, rData.transform.position.y,-2)) ;
		line.SetPosition (1, new Vector3(rData.transform.position.x, rData.transform.position.y,-2));

		lineObject [numLine].transform.parent = lineGroup.transform;
	}

	IEnumerator endGame (){
		yield return new WaitForSeconds (2f);
		// After two seconds the images go back to their captured home positions before the lines
		// are cleared.
		imageObjects [0].transform.position = btnPos [0];
		imageObjects [1].transform.position = btnPos [1];
		imageObjects [2].transform.position = btnPos [2];
		imageObjects [3].transform.position = btnPos [3];
		Destroy (lineGroup);
		textPros [3].GetComponent<BoxCollider2D> ().enabled = true;

		// QUESTIONOVER follows GameDecider, both with no delay.
		MessageDispatcher.SendMessage (this, "GameDecider", 1, 0f);
		MessageDispatcher.SendMessage (this, "QUESTIONOVER",1f, 0F);
	}
}
