/*
 * Runs a most-or-least question over three bubbles, each showing a count of apples.
 * OnMostLeastGame picks the question and the answer bubble, draws counts that make that bubble
 * strictly largest or smallest, and tweens the bubbles in with DOTween. checkifCorrect, given a
 * bubble index, judges the choice. After a correct choice, MyCallback runs once the exit tween
 * finishes, restores the bubbles and ends the round. The answer and btnPos fields carry state from
 * setup to these two methods.
 */
using UnityEngine;
using com.ootii.Messages;
using DG.Tweening;
 
 public class MostLeastGame : MonoBehaviour {
	
		public GameObject[] bubbles;
		public Sprite[] spriteNum;	
	 /// <summary>
	 /// Each bubble's resting position, captured every round. MyCallback puts the bubbles back
	 /// here.
	 /// </summary>
	 Vector3[] btnPos;
	
	/// <summary>
	/// Apple counts 0 to 3 shown on bubbles 0 to 2 via spriteNum, so spriteNum needs at least four
	/// entries.
	/// </summary>
	int num1;
	int num2;
	int num3;
	
	
	/// <summary>
	/// Index of the correct bubble. bigsmall 0 asks for the most; 1 asks for the least.
	/// </summary>
	int answer;
	int bigsmall;
	
	 
     public TMPro.TextMeshProUGUI textQuestion;
	
    private void OnEnable()
    {
       
        MessageDispatcher.AddListener("MostLeastGame", OnMostLeastGame, true);

    }
    void OnDisable()
    {

        MessageDispatcher.RemoveListener("MostLeastGame", OnMostLeastGame, true);

    }
    void OnMostLeastGame(IMessage rMessage)
	{
		Random.seed=(int)System.DateTime.Now.Ticks;
		
		
		
		// pickPos 0 gives answer 0, pickPos 2 or 4 gives answer 1, and pickPos 1 or 3 gives answer
		// 2. Range(0,5) never yields 5, so bubble 0 is the answer one time in five and each of the
		// others two in five.
		int pickPos = Random.Range (0, 5);
		// ranQuestion 0 or 1 asks for the most; 2, 3 or 4 asks for the least.
		int ranQuestion = Random.Range (0, 5);
		
		btnPos = new Vector3[3];
		// Reactivates the bubbles that a correct answer hid last round.
		bubbles[0].SetActive(true);
		bubbles[1].SetActive(true);
		bubbles[2].SetActive(true);
		
		// Capture must precede the move to (10,-5,0); otherwise the off-screen point would be
		// saved as home.
		btnPos[0] =  bubbles[0].transform.position;
		btnPos[1] =  bubbles[1].transform.position;
		btnPos[2] =  bubbles[2].transform.position;
		
		bubbles[0].transform.position=new Vector3(10,-5,0);
		bubbles[1].transform.position=new Vector3(10,-5,0);
		bubbles[2].transform.position=new Vector3(10,-5,0);
		
		bubbles[0].transform.localScale=new Vector3(0,0,0);
		bubbles[1].transform.localScale=new Vector3(0,0,0);
		bubbles[2].transform.localScale=new Vector3(0,0,0);
		
		
		string msg = string.Empty;
		if(ranQuestion==0 || ranQuestion==5 || ranQuestion==1)
		{
			bigsmall=0;
			msg = "which-set-has-the-most-apples";
		 	textQuestion.text ="Which set has the most apples?";
		}
		
		if(ranQuestion==2 || ranQuestion==4 || ranQuestion==3 )
		{
			bigsmall=1;
			msg = "which-set-has-the-least-apples";
		 	textQuestion.text ="Which set has the least apples?";
		}
		if(pickPos==0 || pickPos==5)
		{
			answer =0;			
			if(bigsmall==0)
			{
				// Draws three distinct counts from 0 to 3 until the answer bubble holds the
				// largest. For example, (3,1,0) is kept and (2,3,0) is redrawn. Because the counts
				// are distinct, there is never a tie.
				do
				{
			 	num1 = Random.Range (0, 4);
				num2 = Random.Range (0, 4);
				num3 = Random.Range (0, 4);
				}
				while(num1==num2|| num1==num3 || num2 == num3 || num1<num2 || num1<num3);
			}
			else
			{
				do
				{
			 	num1 = Random.Range (0, 4);
				num2 = Random.Range (0, 4);
				num3 = Random.Range (0, 4);
				}
				while(num1==num2|| num1==num3 || num2 == num3 || num1>num2 || num1>num3);
			}
		}
		
		if(pickPos==2 || pickPos==4 )
		{
			answer =1;			
			if(bigsmall==0)
			{
				do
				{
			 	num1 = Random.Range (0, 4);
				num2 = Random.Range (0, 4);
				num3 = Random.Range (0, 4);
				}
				while(num1==num2|| num1==num3 || num2 == num3 || num2<num1 || num2<num3);
			}
			else
			{
				do
				{
			 	num1 = Random.Range (0, 4);
				num2 = Random.Range (0, 4);
				num3 = Random.Range (0, 4);
				}
				while(num1==num2|| num1==num3 || num2 == num3 || num2>num1 || num2>num3);
			}
		}
			if(pickPos==1 || pickPos==3 )
		{
			answer =2;			
			if(bigsmall==0)
			{
				do
				{
			 	num1 = Random.Range (0, 4);
				num2 = Random.Range (0, 4);
				num3 = Random.Range (0, 4);
				}
				while(num1==num2|| num1==num3 || num2 == num3 || num3<num1 || num3<num2);
			}
			else
			{
				do
				{
			 	num1 = Random.Range (0, 4);
				num2 = Random.Range (0, 4);
				num3 = Random.Range (0, 4);
				}
				while(num1==num2|| num1==num3 || num2 == num3 || num3>num1 || num3>num2);
			}
		}
		
		bubbles[0].transform.FindChild("Image").gameObject.GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[num1];
		bubbles[1].transform.FindChild("Image").gameObject.GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[num2];
		bubbles[2].transform.FindChild("Image").gameObject.GetComponent<UnityEngine.UI.Image>().sprite=spriteNum[num3];
		
		
		
		// Bubbles fly in from (10,-5,0) and grow from scale 0 to 1 over 1.5 s.
		bubbles[0].transform.DOMove(btnPos[0],1.5f);
		bubbles[1].transform.DOMove(btnPos[1],1.5f);
		bubbles[2].transform.DOMove(btnPos[2],1.5f);
		
		bubbles[0].transform.DOScale(new Vector3(1,1,1),1.5f);
		bubbles[1].transform.DOScale(new Vector3(1,1,1),1.5f);
		bubbles[2].transform.DOScale(new Vector3(1,1,1),1.5f);
		
		
		string[] missingAnswer= new string[2];
                
        missingAnswer[0]="MostLeastGame";
        missingAnswer[1]=msg;
        
        MessageDispatcher.SendMessage(this, "QuestionAudio", missingAnswer, 0);
	}
	
	
	/// <summary>
	/// A correct choice flies to the world origin with its Button disabled, so it cannot be clicked
	/// during the move, and the other two bubbles are hidden. A wrong choice only plays feedback,
	/// so the player can retry.
	/// </summary>
	public void   checkifCorrect(int num)
	{
		if(num==answer)
		{			
			bubbles[num].transform.DOMove(new Vector3(0,0,0),1.5f).OnComplete(MyCallback);		
			bubbles[num].GetComponent<UnityEngine.UI.Button>().enabled=false;
			for(int i =0;i<3;i++)
			{
				if(i!=num)
				{ bubbles[i].SetActive(false);}
			}
			MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
			MessageDispatcher.SendMessage(this,"OnParticle",bubbles[num].transform.position,0f);
			MessageDispatcher.SendMessage(this,"OnCorrect",1,0f);			
			MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0);
		}
		else
		{	MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
			MessageDispatcher.SendMessage(this,"OnWrong",1,0f);
			MessageDispatcher.SendMessage (this, "NegativeAudio", 1, 0);
		}		
	}
	
	 /// <summary>
	 /// Puts all three bubbles home and re-enables the answer's Button for the next round before
	 /// reporting the round over.
	 /// </summary>
	 public void MyCallback() 
	 {
	 	bubbles[0].transform.position=btnPos[0];
		bubbles[1].transform.position=btnPos[1];
		bubbles[2].transform.position=btnPos[2];
		bubbles[answer].GetComponent<UnityEngine.UI.Button>().enabled=true;
		MessageDispatcher.SendMessage(this, "GameDecider", 1, 0);
        MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0);
	}
	 
}
