/*
 * Runs a matching round in which the player drags a line from each color image to its name label.
 * On "ColorMatchGame" it shuffles the four images among their start spots, gives them four
 * distinct sprites and writes each sprite's name on the label with the same index, so image i and
 * label i form a pair. Pointer input arrives as three messages: Down starts a line on the touched
 * object, Drag moves its free end, and Up checks whether it was released on the partner. After
 * four matches, endGame cleans up and sends "GameDecider".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using com.ootii.Messages;
using System;

public class ColorMatchGame : MonoBehaviour {
	public GameObject[] textPros;
	public GameObject[] imageObjects;
	public Sprite[] imageSprites;
	public Color32 linecolorl;
	public Color32 wrongColor;
	public Color32 CorrectColor;
	public TextMeshProUGUI questionText;
	/// <summary>
	/// Start positions of the four images, read at each round start and used by both the layouts
	/// and endGame.
	/// </summary>
	Vector3[] btnPos;
	public GameObject linePrefab;
	int[] pickArrayNum;
	int selectedBtn;
	/// <summary>
	/// crrectNum counts matched pairs. numLine is the lineObject slot of the line being drawn and
	/// moves on only after a match.
	/// </summary>
	int crrectNum;
	int numLine;
	GameObject[] lineObject;
	GameObject lineGroup;
	/// <summary>
	/// Set by each Down to the DragScript name of the touched object; Up uses it to choose which
	/// side to measure to.
	/// </summary>
	string objectname;
	void OnEnable () {

		MessageDispatcher.AddListener("ColorMatchGame", OnColorMatchGame, true);
		MessageDispatcher.AddListener("ColorMatchGameUp", OnColorMatchGameUp, true);
		MessageDispatcher.AddListener("ColorMatchGameDrag", OnColorMatchGameDrag, true);
		MessageDispatcher.AddListener("ColorMatchGameDown", OnColorMatchGameDown, true);
	}
	private void OnDisable()
	{
		MessageDispatcher.RemoveListener("ColorMatchGame", OnColorMatchGame, true);
		MessageDispatcher.RemoveListener("ColorMatchGameUp", OnColorMatchGameUp, true);
		MessageDispatcher.RemoveListener("ColorMatchGameDrag", OnColorMatchGameDrag, true);
		MessageDispatcher.RemoveListener("ColorMatchGameDown", OnColorMatchGameDown, true);

	}
	void OnColorMatchGame(IMessage rMessage) {
		UnityEngine.Random.seed=(int)DateTime.Now.Ticks;
		pickArrayNum=new int[4];
		btnPos=new Vector3[4];
		lineObject=new GameObject[4];
		crrectNum=0;
		numLine=0;
		btnPos[0]=imageObjects[0].transform.position;
		btnPos[1]=imageObjects[1].transform.position;
		btnPos[2]=imageObjects[2].transform.position;
		btnPos[3]=imageObjects[3].transform.position;
		questionText.text="Draw a line to match the colors";

		lineGroup=new GameObject("line group");
		// Range(0, 12) gives 0 to 11, three rolls for each of the four layouts.
		int ranLayout=UnityEngine.Random.Range(0,12);
		// Each layout is a permutation of the four spots; here image 0 goes to spot 3, image 1 to
		// spot 2, image 2 to spot 0 and image 3 to spot 1. Labels don't move, so the pairs end up
		// apart.
		if (ranLayout==0 || ranLayout== 10 || ranLayout== 5)
        {
			imageObjects[0].transform.position = btnPos[3];
			imageObjects[1].transform.position = btnPos[2];
			imageObjects[2].transform.position = btnPos[0];
			imageObjects[3].transform.position = btnPos[1];
		}
		else if (ranLayout == 1 || ranLayout == 8 || ranLayout == 4)
		{
			imageObjects[0].transform.position = btnPos[3];
			imageObjects[1].transform.position = btnPos[1];
			imageObjects[2].transform.position = btnPos[2];
			imageObjects[3].transform.position = btnPos[0];
		}
		else if (ranLayout == 2 || ranLayout == 7 || ranLayout == 9)
		{
			imageObjects[0].transform.position = btnPos[0];
			imageObjects[1].transform.position = btnPos[2];
			imageObjects[2].transform.position = btnPos[1];
			imageObjects[3].transform.position = btnPos[3];
		}
		else if (ranLayout == 3 || ranLayout == 6 || ranLayout == 11)
		{
			imageObjects[0].transform.position = btnPos[2];
			imageObjects[1].transform.position = btnPos[1];
			imageObjects[2].transform.position = btnPos[3];
			imageObjects[3].transform.position = btnPos[0];
		}
		// Redraws until all four sprite indices differ, so imageSprites must hold at least four
		// sprites or this loop never ends.
		do {
			for (int i = 0; i < imageObjects.Length; i++)
			{
				pickArrayNum[i]=UnityEngine.Random.Range(0,imageSprites.Length);
			}
		} while (pickArrayNum[0] == pickArrayNum[1] || pickArrayNum[0] == pickArrayNum[2] || pickArrayNum[0] == pickArrayNum[3] || pickArrayNum[1] == pickArrayNum[2] || pickArrayNum[1] == pickArrayNum[3] || pickArrayNum[2] == pickArrayNum[3]);
	 
	

		imageObjects[0].GetComponent<Image>().sprite=imageSprites[pickArrayNum[0]];
		imageObjects[1].GetComponent<Image>().sprite=imageSprites[pickArrayNum[1]];
		imageObjects[2].GetComponent<Image>().sprite=imageSprites[pickArrayNum[2]];
		imageObjects[3].GetComponent<Image>().sprite=imageSprites[pickArrayNum[3]];
		textPros[0].GetComponentInChildren<TextMeshProUGUI>().text=imageObjects[0].GetComponent<Image>().sprite.name;
		textPros[1].GetComponentInChildren<TextMeshProUGUI>().text=imageObjects[1].GetComponent<Image>().sprite.name;
		textPros[2].GetComponentInChildren<TextMeshProUGUI>().text=imageObjects[2].GetComponent<Image>().sprite.name;
		textPros[3].GetComponentInChildren<TextMeshProUGUI>().text=imageObjects[3].GetComponent<Image>().sprite.name;
		// Colliders are turned back on because each match turns off both colliders of its pair.
		textPros[0].GetComponent<BoxCollider2D>().enabled=true;
		textPros[1].GetComponent<BoxCollider2D>().enabled=true;
		textPros[2].GetComponent<BoxCollider2D>().enabled=true;
		textPros[3].GetComponent<BoxCollider2D>().enabled=true;
		imageObjects[0].GetComponent<BoxCollider2D>().enabled=true;
		imageObjects[1].GetComponent<BoxCollider2D>().enabled=true;
		imageObjects[2].GetComponent<BoxCollider2D>().enabled=true;
		imageObjects[3].GetComponent<BoxCollider2D>().enabled=true;
		StartCoroutine(delaychange());
		string[] value1 = new string[] { "ColorMatchGame", null };
		MessageDispatcher.SendMessage(this, "QuestionAudio", value1, 0);

	}
	IEnumerator delaychange(){
		yield return new WaitForSeconds(0.3f);
		textPros[0].GetComponent<BoxCollider2D>().size=new Vector2(121,50);
		textPros[1].GetComponent<BoxCollider2D>().size=new Vector2(121,50);
		textPros[2].GetComponent<BoxCollider2D>().size=new Vector2(121,50);
		textPros[3].GetComponent<BoxCollider2D>().size=new Vector2(121,50);
	}
	
	void OnColorMatchGameUp(IMessage rMessage){
		Vector3 value =(Vector3)rMessage.Data;

		// A drag from an "image" is measured to label selectedBtn, and a drag from a "button" to
		// image selectedBtn. A release within 1 world unit of the partner, by x and y only, counts
		// as a match.
		float distance=0;
		if (objectname == "image")
		{
			distance = Vector2.Distance(value, textPros[selectedBtn].transform.position);
		}
		else if (objectname == "button") {
			distance = Vector2.Distance(value, imageObjects[selectedBtn].transform.position);

		}

		if(distance<1){
			// Turning off both colliders keeps a matched pair from being dragged again.
			textPros[selectedBtn].GetComponent<BoxCollider2D>().enabled = false;
			imageObjects[selectedBtn].GetComponent<BoxCollider2D>().enabled = false;
			MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
			MessageDispatcher.SendMessage(this, "OnParticle", textPros[selectedBtn].transform.position, 0);
			MessageDispatcher.SendMessage(this, "OnParticle", imageObjects[selectedBtn].transform.position, 0);
			MessageDispatcher.SendMessage(this, "OnCorrect", 1, 0);
			MessageDispatcher.SendMessage(this, "PositiveAudio",1, 0);
			lineObject[numLine].GetComponent<LineRenderer>().SetColors(CorrectColor,CorrectColor);
			crrectNum++;
			// numLine steps on only here, so a failed line's slot is reused: the else branch
			// destroys it, and the next Down writes a new line into the same slot.
			numLine++;
			if (crrectNum == 4) {
				StartCoroutine(endGame());
			}
		}else{
			MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
			MessageDispatcher.SendMessage(this, "OnWrong", 1, 0);
			MessageDispatcher.SendMessage(this, "NegativeAudio", 1, 0);
			Destroy(lineObject[numLine]);
		}
	}
	void OnColorMatchGameDrag(IMessage rMessage){
		Vector3 value =(Vector3)rMessage.Data;
	
		// A destroyed GameObject tests false in Unity, so drags after a failed release leave the
		// removed line alone.
		if(lineObject[numLine]){
			LineRenderer line=lineObject[numLine].GetComponent<LineRenderer>();
			line.SetPosition(1, new Vector3(value.x,value.y,-2));
		}
	}
	void OnColorMatchGameDown(IMessage rMessage){
		// Data is the pressed GameObject, which must carry a DragScript whose spriteNumber is its
		// pair index.
		GameObject value =(GameObject)rMessage.Data;
		objectname = value.GetComponent<DragScript>().name;
		selectedBtn=value.GetComponent<DragScript>().spriteNumber;
		lineObject[numLine]=Instantiate(linePrefab,value.transform.position,Quaternion.identity);
		LineRenderer line=lineObject[numLine].GetComponent<LineRenderer>();
		// Both ends start on the pressed object at z = -2, and Drag then moves end 1.
		line.SetPosition(0, new Vector3(value.transform.position.x,value.transform.position.y,-2));
		line.SetPosition(1, new Vector3(value.transform.position.x,value.transform.position.y,-2));
		// Parenting to lineGroup lets endGame remove every line of the round with one Destroy.
		lineObject[numLine].transform.parent=lineGroup.transform;
	}
	IEnumerator endGame()
	{
		yield return new WaitForSeconds(2f);
		// The next round reads btnPos from the current positions, so restoring the start spots
		// keeps a new layout from being applied on top of the last shuffle.
		imageObjects[0].transform.position=btnPos[0];
		imageObjects[1].transform.position=btnPos[1];
		imageObjects[2].transform.position=btnPos[2];
		imageObjects[3].transform.position=btnPos[3];
		Destroy(lineGroup);
		MessageDispatcher.SendMessage(this, "GameDecider", 1, 0);
		MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0);
	}
}
