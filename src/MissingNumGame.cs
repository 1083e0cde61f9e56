/*
 * Runs a missing-numbers round: a row of five consecutive numbers with two blanked, plus five
 * draggable number buttons, two of which carry the missing numbers. OnMissingNumGame builds the
 * row, the buttons, their home positions and the pick fields. OndropNumber receives one button
 * index per drop and uses those fields to fill a blank or send the button home. Each blank has its
 * own flag, and checkifDone ends the round only when both flags are set, so setup must precede any
 * drop.
 */
using UnityEngine;
using com.ootii.Messages;
 
 public class MissingNumGame : MonoBehaviour {
	
		public GameObject[] imagesObject;
		public GameObject[] btnObject;
		public Sprite[] spriteNum;
		public Sprite missingBox;
		public TMPro.TextMeshProUGUI questionText;
	
	/// <summary>
	/// First number of the row, 1 to 4. The row shows rangeNum to rangeNum+4 and the buttons use 1
	/// to 9, so spriteNum needs entries up to index 9.
	/// </summary>
	int rangeNum;
	/// <summary>
	/// pickbtn1 and pickbtn2 are the buttons (0 to 3) that carry the missing numbers. pick1 and
	/// pick2 are the blank slots in the row.
	/// </summary>
	int pickbtn1;
	int pickbtn2;
	int pick1;
	int pick2;
	
	
	private int[] btnNum;
	private int[] getSpriteNum;
	/// <summary>
	/// Each flag marks one blank as filled. A flag stops its blank from being scored twice, and
	/// together the flags end the round in checkifDone.
	/// </summary>
	private bool correct1;
	private bool correct2;
	Vector3[] defaultPost;
    private void OnEnable()
    {
       
        MessageDispatcher.AddListener("MissingNumGame", OnMissingNumGame, true);
        MessageDispatcher.AddListener("dropNumber", OndropNumber, true);

    }
    void OnDisable()
    {

        MessageDispatcher.RemoveListener("MissingNumGame", OnMissingNumGame, true);
        MessageDispatcher.RemoveListener("dropNumber", OndropNumber, true);

    }
    void OnMissingNumGame(IMessage rMessage)
	{
		Random.seed=(int)System.DateTime.Now.Ticks;
		defaultPost = new Vector3[5];
		getSpriteNum = new int[5];
		rangeNum=0;
		
		correct1=false;
		correct2=false;
		
		questionText.text = "Find the missing numbers";
		// ranSequence picks both the starting number and the blank positions from the same branches.
		int ranSequence = Random.Range (0, 12);
		
		// Each of the four groups holds 3 of the 12 values, so each layout has a one-in-four
		// chance. For example, ranSequence 7 gives rangeNum 2 with blanks 1 and 3, so the row
		// reads 2 _ 4 _ 6 and the missing numbers are 3 and 5.
		if(ranSequence==0 || ranSequence==11 || ranSequence==4)
			{rangeNum=1;}
		else if(ranSequence==1 || ranSequence==10 || ranSequence==7)
			{rangeNum=2;}
		else if(ranSequence==2 || ranSequence==9 || ranSequence==5)
			{rangeNum=3;}
		else if(ranSequence==3 || ranSequence==8 || ranSequence==6)
			{rangeNum=4;}	
				
		 pick1=0;
		 pick2=0;	
		if(ranSequence==0 || ranSequence==11 || ranSequence==4)		
			{pick1=0;
			pick2=4;}
		else if(ranSequence==1 || ranSequence==10 || ranSequence==7)		
			{pick1=1;
			pick2=3;}	
		else if(ranSequence==2 || ranSequence==9 || ranSequence==5)		
			{pick1=2;
			pick2=4;}	
		else if(ranSequence==3 || ranSequence==8 || ranSequence==6)		
			{pick1=1;
			pick2=4;}	
			
		
		// Only buttons 0 to 3 can be hidden by a correct drop, since pickbtn values come from
		// Range(0,4). So only those four are reactivated.
		btnObject[0].SetActive(true);
		btnObject[1].SetActive(true);
		btnObject[2].SetActive(true);
		btnObject[3].SetActive(true);
		
			btnObject[0].GetComponent<DragScript>().enabled=true;
		   btnObject[1].GetComponent<DragScript>().enabled=true;
		   btnObject[2].GetComponent<DragScript>().enabled=true;
		   btnObject[3].GetComponent<DragScript>().enabled=true;		   
		   btnObject[4].GetComponent<DragScript>().enabled=true;
		
		// Recorded after the buttons are reactivated. Wrong drops and checkifDone move buttons
		// back to these positions.
		defaultPost[0]=btnObject[0].transform.position;
		defaultPost[1]=btnObject[1].transform.position;
		defaultPost[2]=btnObject[2].transform.position;
		defaultPost[3]=btnObject[3].transform.position;
		defaultPost[4]=btnObject[4].transform.position;		
		
		imagesObject[0].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[rangeNum];
		imagesObject[1].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[rangeNum+1];
		imagesObject[2].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[rangeNum+2];
		imagesObject[3].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[rangeNum+3];
		imagesObject[4].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[rangeNum+4];
		
		
		getSpriteNum[0]=rangeNum;
		getSpriteNum[1]=rangeNum+1;
		getSpriteNum[2]=rangeNum+2;
		getSpriteNum[3]=rangeNum+3;
		getSpriteNum[4]=rangeNum+4;
		
		
		btnNum = new int[5];
		// Draws five distinct distractor numbers from 1 to 9, none equal to a missing number.
		// Seven values remain after excluding the two missing numbers, so the loop always ends.
		do
		{	 
			for(int i=0;i<5;i++)
			{btnNum[i]= Random.Range(1,10);}
		}
		
		while ( 	 	
				btnNum[0]==btnNum[1] ||
				btnNum[0]==btnNum[2] ||
				btnNum[0]==btnNum[3] ||
				btnNum[0]==btnNum[4] ||		
		
		
				btnNum[1]==btnNum[2] ||
				btnNum[1]==btnNum[3] ||
				btnNum[1]==btnNum[4] ||		
		
				btnNum[2]==btnNum[3] ||
				btnNum[2]==btnNum[4] ||
		
				btnNum[3]==btnNum[4] ||
		
				
				btnNum[0]==getSpriteNum[pick1] ||
				btnNum[1]==getSpriteNum[pick1] ||
				btnNum[2]==getSpriteNum[pick1] ||
				btnNum[3]==getSpriteNum[pick1] ||
				btnNum[4]==getSpriteNum[pick1] ||
		
				btnNum[0]==getSpriteNum[pick2] ||
				btnNum[1]==getSpriteNum[pick2] ||
				btnNum[2]==getSpriteNum[pick2] ||
				btnNum[3]==getSpriteNum[pick2] ||
				btnNum[4]==getSpriteNum[pick2]
 
			);
		
		
		pickbtn1=0;
		pickbtn2=0;
		// Picks two different buttons among 0 to 3, so button 4 always shows a distractor.
		do
		{
			 pickbtn1 = Random.Range (0, 4);				
			 pickbtn2 = Random.Range (0, 4);					
		}
		
		while(pickbtn1==pickbtn2);
		
		btnObject[0].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[btnNum[0]];
		btnObject[1].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[btnNum[1]];
		btnObject[2].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[btnNum[2]];
		btnObject[3].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[btnNum[3]];
		btnObject[4].GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[btnNum[4]];
		
		// This must run before the row images become missingBox; otherwise the buttons would copy
		// the box sprite.
		btnObject[pickbtn1].GetComponent<UnityEngine.UI.Image>().sprite=imagesObject[pick1].GetComponent<UnityEngine.UI.Image>().sprite;
		btnObject[pickbtn2].GetComponent<UnityEngine.UI.Image>().sprite=imagesObject[pick2].GetComponent<UnityEngine.UI.Image>().sprite;
		
		
		imagesObject[pick1].GetComponent<UnityEngine.UI.Image>().sprite=missingBox;
		imagesObject[pick2].GetComponent<UnityEngine.UI.Image>().sprite=missingBox;
		
		
		  string[] missingAnswer= new string[2];
                
        missingAnswer[0]="MissingNumGame";
        missingAnswer[1]=null;
        
        MessageDispatcher.SendMessage(this, "QuestionAudio", missingAnswer, 0);
	}
	void OndropNumber(IMessage rMessage)
	{		
		int pickNum= (int)rMessage.Data;
		  
		// A blank accepts only its own button. A button dropped on the other blank, or anywhere
		// else, falls to the wrong branch and returns home.
		float distanceA = Vector2.Distance(btnObject[pickNum].transform.position, imagesObject[pick1].transform.position);
		float distanceB = Vector2.Distance(btnObject[pickNum].transform.position, imagesObject[pick2].transform.position);
			
		if(distanceA<1 && pickNum ==pickbtn1 && correct1==false)
		{	imagesObject[pick1].GetComponent<UnityEngine.UI.Image>().sprite=btnObject[pickbtn1].GetComponent<UnityEngine.UI.Image>().sprite;
			correct1=true;
			btnObject[pickNum].SetActive(false);
			MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
			MessageDispatcher.SendMessage(this,"OnParticle",btnObject[pickNum].transform.position,0f);
			MessageDispatcher.SendMessage(this,"OnCorrect",1,0f);
			MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0);
			checkifDone();
		}
		
		else if(distanceB<1 && pickNum ==pickbtn2 && correct2==false)
		{	imagesObject[pick2].GetComponent<UnityEngine.UI.Image>().sprite=btnObject[pickbtn2].GetComponent<UnityEngine.UI.Image>().sprite;
			correct2=true;
			
			btnObject[pickNum].SetActive(false);
			MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
			MessageDispatcher.SendMessage(this,"OnParticle",btnObject[pickNum].transform.position,0f);
			MessageDispatcher.SendMessage(this,"OnCorrect",1,0f);
			MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0);
			checkifDone();
		}
		else			
		{	MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
			MessageDispatcher.SendMessage(this,"OnWrong",1,0f);			
			MessageDispatcher.SendMessage (this, "NegativeAudio", 1, 0);			
			btnObject[pickNum].transform.position = defaultPost[pickNum];			
		}
		
	}
	/// <summary>
	/// Called after each correct drop. The first call returns without effect; the second disables
	/// dragging, moves the buttons home and reports the round over.
	/// </summary>
	void checkifDone()
	{
		if(correct1==true && correct2==true)
		{
			btnObject[0].GetComponent<DragScript>().enabled=false;
			btnObject[1].GetComponent<DragScript>().enabled=false;
			btnObject[2].GetComponent<DragScript>().enabled=false;
			btnObject[3].GetComponent<DragScript>().enabled=false;
			btnObject[4].GetComponent<DragScript>().enabled=false;
			
			btnObject[0].transform.position = defaultPost[0];
		btnObject[1].transform.position = defaultPost[1];
		btnObject[2].transform.position = defaultPost[2];
		btnObject[3].transform.position = defaultPost[3];
		btnObject[4].transform.position = defaultPost[4];			
			
			 MessageDispatcher.SendMessage(this, "GameDecider", 1, 1);
        	 MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0);
		}
	}
	
}
