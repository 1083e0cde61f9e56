/*
 * Runs one round of a first-letter spelling game driven by MessageDispatcher messages. A
 * "FirstLetterGame" message picks a random picture, shows its name with the first letter blanked,
 * and deals five letter tiles, exactly one of which is that letter. A "FistLetterDrop" message
 * then judges the tile whose index it carries. Setup must run first, because it fills btnPos and
 * answerPick, which the drop handler reads.
 */
using UnityEngine;
using System.Collections;
using com.ootii.Messages;
 
 public class FirstLetterGame : MonoBehaviour {
	
	public GameObject[] btnObject;
	public Sprite[] imagesQuestion;
	public Sprite[] letterImages;
	
	public GameObject dropBtn;
	public TMPro.TextMeshProUGUI textmissing;
	public TMPro.TextMeshProUGUI textQuestion;
	public UnityEngine.UI.Image frameImage;
	
	/// <summary>
	/// Letter index shown on each of the five tiles. After setup, exactly one entry equals
	/// letterPick, and that entry sits at answerPick.
	/// </summary>
	private int[] pickArrayNum;
	private int pickSprite;
	private int answerPick;
	private int letterPick;
	/// <summary>
	/// Home positions of the tiles. Wrong drops and resetAll move tiles back here.
	/// </summary>
	private Vector3[] btnPos;
 	 
	/// <summary>
	/// Index i here also selects letterImages[i], so letterImages needs at least 26 entries in this
	/// a-to-z order.
	/// </summary>
	private string[] letterString = {"a","b","c","d","e","f","g","h","i","j","k","l","m",
		"n","o","p","q","r","s","t","u","v","w","x","y","z"
        };
    private void OnEnable()
    {
       
        MessageDispatcher.AddListener("FirstLetterGame", OnFirstLetterGame, true);
        // The type strings must match exactly what the senders use, spelling included.
        MessageDispatcher.AddListener("FistLetterDrop", OnFistLetterDrop, true);

    }
    void OnDisable()
    {

        MessageDispatcher.RemoveListener("FistLetterDrop", OnFistLetterDrop, true);
        MessageDispatcher.RemoveListener("FirstLetterGame", OnFirstLetterGame, true);

    }
    void OnFirstLetterGame(IMessage rMessage)
	{
		Random.seed=(int)System.DateTime.Now.Ticks;
		pickSprite = Random.Range (0, imagesQuestion.Length);				
			
		pickArrayNum= new int[5];		
		
		// Positions are captured while the tiles are at home, because resetAll returns them there
		// before the round ends.
		btnPos= new Vector3[5];
		btnPos[0]=btnObject[0].transform.position;
		btnPos[1]=btnObject[1].transform.position;
		btnPos[2]=btnObject[2].transform.position;
		btnPos[3]=btnObject[3].transform.position;
		btnPos[4]=btnObject[4].transform.position;
		
		textQuestion.text = "Drag the first letter into place";
		// The sprite's asset name is the word shown. For example, a sprite named "cat" gives
		// firstLetter "c" and shows "_at". Names must be at least one character long.
		textmissing.text = imagesQuestion[pickSprite].name;
		frameImage.sprite =  imagesQuestion[pickSprite];
		
		// Only the first letter is blanked, even where it comes again; for example "dad" becomes
		// "_ad".
		string firstLetter =textmissing.text.Substring(0, 1);
		textmissing.text = "_" + textmissing.text.Substring(1);
		// letterPick stays 0 ("a") if the first character is not one of the 26 lowercase letters,
		// for example an uppercase initial.
		letterPick=0;
		for(int i=0;i<letterString.Length;i++)
		{
			if(letterString[i]==firstLetter)
			{
				letterPick=i;
				break;
			}
		}
		
		// Redraws all five tiles until they are distinct and none is the answer letter. That
		// leaves 25 candidates, so the loop ends. The answer letter is placed afterwards, so it
		// appears only once.
		do
		{	 
			for(int i=0;i<5;i++)
			{pickArrayNum[i]= Random.Range(0,letterString.Length);}
		}
		
		while ( 	 	
				pickArrayNum[0]==pickArrayNum[1] ||
				pickArrayNum[0]==pickArrayNum[2] ||
				pickArrayNum[0]==pickArrayNum[3] ||
				pickArrayNum[0]==pickArrayNum[4] ||		
		
		
				pickArrayNum[1]==pickArrayNum[2] ||
				pickArrayNum[1]==pickArrayNum[3] ||
				pickArrayNum[1]==pickArrayNum[4] ||		
		
				pickArrayNum[2]==pickArrayNum[3] ||
				pickArrayNum[2]==pickArrayNum[4] ||
		
				pickArrayNum[3]==pickArrayNum[4] ||
		
				
				pickArrayNum[0]==letterPick ||
				pickArrayNum[1]==letterPick ||
				pickArrayNum[2]==letterPick ||
				pickArrayNum[3]==letterPick ||
				pickArrayNum[4]==letterPick 
			);
		
		// Range(0,15) yields 0 to 14, and every value maps to exactly one slot, three values per
		// slot. Each slot therefore holds the answer one time in five; for example, 13 gives slot
		// 2.
		int ranAnswer = Random.Range(0,15);
		if(ranAnswer ==0 || ranAnswer==8 || ranAnswer==11){answerPick=0;}		
		else if (ranAnswer==1 || ranAnswer==6 || ranAnswer==14){answerPick=1;}
		else if (ranAnswer==2 || ranAnswer==13 || ranAnswer==10){answerPick=2;}
		else if (ranAnswer==5 || ranAnswer==3 || ranAnswer==9){answerPick=3;}
		else if (ranAnswer==12 || ranAnswer==7 || ranAnswer==4){answerPick=4;}
		
		
		pickArrayNum[answerPick]=letterPick;
		
				 btnObject[0].GetComponent<DragScript>().enabled=true;
				 btnObject[1].GetComponent<DragScript>().enabled=true;
				 btnObject[2].GetComponent<DragScript>().enabled=true;
				 btnObject[3].GetComponent<DragScript>().enabled=true;
				 btnObject[4].GetComponent<DragScript>().enabled=true;
					
		btnObject[0].GetComponent<UnityEngine.UI.Image>().sprite=letterImages[pickArrayNum[0]];			
		btnObject[1].GetComponent<UnityEngine.UI.Image>().sprite=letterImages[pickArrayNum[1]];		
		btnObject[2].GetComponent<UnityEngine.UI.Image>().sprite=letterImages[pickArrayNum[2]];		
		btnObject[3].GetComponent<UnityEngine.UI.Image>().sprite=letterImages[pickArrayNum[3]];		
		btnObject[4].GetComponent<UnityEngine.UI.Image>().sprite=letterImages[pickArrayNum[4]];
		
		  string[] missingAnswer= new string[2];
                
        missingAnswer[0]="FistLetterDrop";
        missingAnswer[1]= imagesQuestion[pickSprite].name;
  
        MessageDispatcher.SendMessage(this, "QuestionAudio", missingAnswer, 0);
	}
	/// <summary>
	/// Data is the dragged tile's index, 0 to 4. Only drops within 1 world unit of dropBtn are
	/// judged (2D distance, so z is ignored). Farther drops are left untouched here.
	/// </summary>
	void OnFistLetterDrop(IMessage rMessage)
	{		
		int pickNum= (int)rMessage.Data;
		  
		float distanceA = Vector2.Distance(btnObject[pickNum].transform.position, dropBtn.transform.position);
		
			
		if(distanceA<1)
		{	
			
			if (pickNum ==answerPick)
			{
				MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
				MessageDispatcher.SendMessage(this,"OnParticle",btnObject[pickNum].transform.position,0f);
				MessageDispatcher.SendMessage(this,"OnCorrect",1,0f);				
				MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0);
				
				// The correct tile snaps onto the target. resetAll then disables every DragScript
				// before its wait.
				btnObject[pickNum].transform.position = dropBtn.transform.position;
				StartCoroutine(resetAll());
			}
			else
			{	
				MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
				MessageDispatcher.SendMessage(this,"OnWrong",1,0f);
				MessageDispatcher.SendMessage (this, "NegativeAudio", 1, 0);
				
				// A wrong tile goes back home and answerPick is unchanged, so the player can try
				// again.
				btnObject[pickNum].transform.position = btnPos[pickNum];			
			}
		}
		
		
	}
	/// <summary>
	/// Waits 1.5 s so the feedback can play, then returns every tile home and reports the round
	/// over. OnFirstLetterGame re-enables the DragScripts at the next round.
	/// </summary>
	IEnumerator resetAll()
	{
		 btnObject[0].GetComponent<DragScript>().enabled=false;
				 btnObject[1].GetComponent<DragScript>().enabled=false;
				 btnObject[2].GetComponent<DragScript>().enabled=false;
				 btnObject[3].GetComponent<DragScript>().enabled=false;
				 btnObject[4].GetComponent<DragScript>().enabled=false;
		
		
		yield return new WaitForSeconds(1.5f);
		
		btnObject[0].transform.position = btnPos[0];
		btnObject[1].transform.position = btnPos[1];
		btnObject[2].transform.position = btnPos[2];
		btnObject[3].transform.position = btnPos[3];
		btnObject[4].transform.position = btnPos[4];
		  MessageDispatcher.SendMessage(this, "GameDecider", 1, 0);
          MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0);
	}
}
