using UnityEngine;
using System.Collections;
using com.ootii.Messages;
 
 /// <summary>
 /// Runs one round: shows a random picture with every letter of its word blanked, puts the word's
 /// letters on draggable tiles in a random order and other letters on the spare tiles. Letters
 /// dropped on the word in order fill it in.
 /// </summary>
 public class SpellGame : MonoBehaviour {
	
	public GameObject[] btnObject;
	public Sprite[] imagesQuestion;
	public Sprite[] letterImages;
	
	public GameObject dropBtn;
	public TMPro.TextMeshProUGUI textmissing;
	public TMPro.TextMeshProUGUI textQuestion;
	public UnityEngine.UI.Image frameImage;
	
	private int[] pickArrayNum;
	private int pickSprite;
	private string word;
	private int nextLetter;
	private Vector3[] btnPos;
 	 
	private string[] letterString = {"a","b","c","d","e","f","g","h","i","j","k","l","m",
		"n","o","p","q","r","s","t","u","v","w","x","y","z"
        };
    private void OnEnable()
    {
       
        MessageDispatcher.AddListener("SpellGame", OnSpellGame, true);
        MessageDispatcher.AddListener("SpellDrop", OnSpellDrop, true);

    }
    void OnDisable()
    {

        MessageDispatcher.RemoveListener("SpellDrop", OnSpellDrop, true);
        MessageDispatcher.RemoveListener("SpellGame", OnSpellGame, true);

    }
    void OnSpellGame(IMessage rMessage)
	{
		Random.seed=(int)System.DateTime.Now.Ticks;
		pickSprite = Random.Range (0, imagesQuestion.Length);
		word = imagesQuestion[pickSprite].name;
		nextLetter = 0;
		
		textQuestion.text = "Spell the word";
		textmissing.text = new string('_', word.Length);
		frameImage.sprite =  imagesQuestion[pickSprite];
		
		// Spare letters are distinct and not in the word, so only the word's own tiles fit it.
		pickArrayNum = new int[btnObject.Length];
		for (int i = 0; i < btnObject.Length; i++)
		{
			do
			{pickArrayNum[i]= Random.Range(0,letterString.Length);}
			while (word.Contains(letterString[pickArrayNum[i]]) || System.Array.IndexOf(pickArrayNum, pickArrayNum[i], 0, i) >= 0);
		}
		
		// Shuffles the tile indexes, then the word's letters go to the first ones in that order.
		int[] order = new int[btnObject.Length];
		for (int i = 0; i < order.Length; i++)
		{
			int j = Random.Range(0, i + 1);
			order[i] = order[j];
			order[j] = i;
		}
		for (int i = 0; i < word.Length; i++)
		{
			pickArrayNum[order[i]] = System.Array.IndexOf(letterString, word.Substring(i, 1));
		}
		
		// Start positions are captured each round, so a wrong drop and the end-of-round reset both
		// return tiles here.
		btnPos = new Vector3[btnObject.Length];
		for (int i = 0; i < btnObject.Length; i++)
		{
			btnPos[i] = btnObject[i].transform.position;
			btnObject[i].SetActive(true);
			btnObject[i].GetComponent<DragScript>().enabled = true;
			btnObject[i].GetComponent<UnityEngine.UI.Image>().sprite = letterImages[pickArrayNum[i]];
		}
		
		string[] missingAnswer = new string[2];
		missingAnswer[0] = "SpellGame";
		missingAnswer[1] = word;
		MessageDispatcher.SendMessage(this, "QuestionAudio", missingAnswer, 0);
	}
	void OnSpellDrop(IMessage rMessage)
	{
		int pickNum= (int)rMessage.Data;
		  
		float distanceA = Vector2.Distance(btnObject[pickNum].transform.position, dropBtn.transform.position);
		
		// A release more than 1 world unit from the word is ignored, and the tile stays where it
		// was let go.
		if(distanceA<1)
		{
			if (letterString[pickArrayNum[pickNum]] == word.Substring(nextLetter, 1))
			{
				nextLetter++;
				textmissing.text = word.Substring(0, nextLetter) + new string('_', word.Length - nextLetter);
				btnObject[pickNum].SetActive(false);
				MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
				MessageDispatcher.SendMessage(this,"OnParticle",btnObject[pickNum].transform.position,0f);
				MessageDispatcher.SendMessage(this,"OnCorrect",1,0f);
				MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0);
				
				if (nextLetter == word.Length)
				{
					StartCoroutine(resetAll());
				}
			}
			else
			{
				MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
				MessageDispatcher.SendMessage(this,"OnWrong",1,0f);
				MessageDispatcher.SendMessage (this, "NegativeAudio", 1, 0);
				
				btnObject[pickNum].transform.position = btnPos[pickNum];
			}
		}
	}
	IEnumerator resetAll()
	{
		// Dragging is turned off before the wait, so no further drops are handled during the
		// 1.5-second pause.
		for (int i = 0; i < btnObject.Length; i++)
		{
			btnObject[i].GetComponent<DragScript>().enabled = false;
		}
		
		yield return new WaitForSeconds(1.5f);
		
		for (int i = 0; i < btnObject.Length; i++)
		{
			btnObject[i].transform.position = btnPos[i];
		}
		MessageDispatcher.SendMessage(this, "GameDecider", 1, 0);
		MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0);
	}
}
