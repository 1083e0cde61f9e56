/*
 * Runs a timed number-hunt round. On the "BubbleGame" message it picks a target from 1 to 9,
 * labels the bubbles with random numbers plus six or seven copies of the target, and releases the
 * bubbles one by one along their DOTween path and animation. Taps go to bubblePop, which checks a
 * bubble's label against the target and reports the result through MessageDispatcher. The round
 * ends on a timer, not on pops: after the last bubble is released, putbackOblong returns the score
 * panel and sends "GameDecider" and "QUESTIONOVER".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using com.ootii.Messages;
using System;

public class BubbleGame : MonoBehaviour {
	public GameObject[] bubbles;
	public GameObject bobbleScore;
	/// <summary>
	/// Where the score panel sits at the start of a round; bublestart moves the panel, and
	/// putbackOblong puts it back here.
	/// </summary>
	Vector3 bobbleScorePos;
	public int[] arrayNum=new int[20];
	public int numtoFind;
	int totalCorrect = 6;
	public int numpopped;
	public TextMeshProUGUI questionText;

	public TextMeshProUGUI popText;
	public Color32[] TextColor;
	private void OnEnable()
	{

		MessageDispatcher.AddListener("BubbleGame", onBubbleGame, true);
	}

	private void OnDisable()
	{
		MessageDispatcher.RemoveListener("BubbleGame", onBubbleGame, true);
	}


	void onBubbleGame(IMessage rMessage){
		UnityEngine.Random.seed=(int)DateTime.Now.Ticks;
		arrayNum=new int[20];
		numtoFind=UnityEngine.Random.Range(1,10);
		numpopped=0;
		popText.text="You popped "+numpopped+" bubble";
		bobbleScorePos=bobbleScore.transform.position;
		// Redraws all twenty values until none equals the target, so the only copies are the ones
		// placed below. Each try passes with chance (18/19)^20, about 0.34, so it takes about
		// three tries on average.
		do {
			for (int i = 0; i < arrayNum.Length; i++)
			{
				arrayNum[i]=UnityEngine.Random.Range(1,20);
			}
		} while (numtoFind==arrayNum[0] || numtoFind == arrayNum[1] || numtoFind == arrayNum[2] || numtoFind == arrayNum[3] || numtoFind == arrayNum[4] || numtoFind == arrayNum[5] || numtoFind == arrayNum[6] || numtoFind == arrayNum[7] || numtoFind == arrayNum[8] || numtoFind == arrayNum[9] || numtoFind == arrayNum[10] || numtoFind == arrayNum[11] || numtoFind == arrayNum[12] || numtoFind == arrayNum[13] || numtoFind == arrayNum[14] || numtoFind == arrayNum[15] || numtoFind == arrayNum[16] || numtoFind == arrayNum[17] || numtoFind == arrayNum[18] || numtoFind == arrayNum[19]);
		// 6 or 7 bubbles show the target. Each slot is redrawn until it differs from those before
		// it, so the slots are distinct; they come from 0 to 14, so bubbles 15 to 19 never do.
		totalCorrect= UnityEngine.Random.Range(6,8);
		int[] randomCorrect=new int[totalCorrect];
		for (int i = 0; i < totalCorrect; i++)
		{
			do {
				randomCorrect[i]=UnityEngine.Random.Range(0,15);
			} while (Array.IndexOf(randomCorrect, randomCorrect[i], 0, i) >= 0);
			arrayNum[(randomCorrect[i])]=numtoFind;
		}
		questionText.text="Pop the bubbles with the number "+numtoFind;
		for (int i = 0; i < bubbles.Length; i++)
		{
			// Bubbles start at zero scale with their tweens rewound, so bublestart can replay them
			// from the beginning. arrayNum has twenty entries, so the bubble count must not exceed
			// twenty.
			bubbles[i].transform.localScale=new Vector3(0,0,1);
			bubbles[i].SetActive(true);
			bubbles[i].GetComponent<Button>().enabled=true;
			bubbles[i].GetComponent<DOTweenPath>().DORewind();
			bubbles[i].GetComponent<DOTweenAnimation>().DORewind();
			// Range(0,5) gives 0 to 4, so TextColor needs at least five colors.
			int randColor=UnityEngine.Random.Range(0,5);
			bubbles[i].GetComponentInChildren<TextMeshProUGUI>().color=TextColor[randColor];
			bubbles[i].GetComponentInChildren<TextMeshProUGUI>().text=""+arrayNum[i];
		}
		string[] value = new string[] { "BubbleGame", "" +numtoFind };
		MessageDispatcher.SendMessage(this, "QuestionAudio", value , 0);
		StartCoroutine(bublestart());

	}
	IEnumerator bublestart()
    {
		for (int i = 0; i < bubbles.Length; i++)
        {
			// Bubbles launch 1.5 seconds apart, so index 19 starts after 30 seconds. The score
			// panel then drops after a 3 second delay, and the round ends 8 seconds after that
			// launch.
			yield return new WaitForSeconds(1.5f);
			bubbles[i].GetComponent<DOTweenAnimation>().DOPlay();
			bubbles[i].GetComponent<DOTweenPath>().DOPlay();
			// The end step runs only when i reaches 19, so together with arrayNum's size this
			// needs exactly twenty bubbles.
			if(i== 19)
            {
				print("start");
				bobbleScore.transform.DOMoveY(0, 1).SetDelay(3);
				StartCoroutine(putbackOblong());
			}
			
		}
    }

	public void bubblePop(int num){

		// The check reads the number back from the label text that onBubbleGame wrote from
		// arrayNum.
		if (numtoFind == int.Parse(bubbles[num].GetComponentInChildren<TextMeshProUGUI>().text))
		{
			MessageDispatcher.SendMessage(this, "AUDIOFXCORRECT", 1, 0);
			MessageDispatcher.SendMessage(this, "OnParticle", bubbles[num].transform.position, 0);
			MessageDispatcher.SendMessage(this, "OnCorrect", 1, 0);
			MessageDispatcher.SendMessage(this, "PositiveAudio",1, 0);

			numpopped++;
			if (numpopped == 1 || numpopped == 0)
			{
				popText.text = "You popped " + numpopped + " bubble";
			}
			else
			{
				popText.text = "You popped " + numpopped + " bubbles";
			}
			bubbles[num].SetActive(false);
		}
		else
		{
			// A wrong bubble stays on screen, but its Button is turned off, so each wrong bubble
			// can count as an error only once.
			bubbles[num].GetComponent<Button>().enabled=false;
			MessageDispatcher.SendMessage(this, "AUDIOFXWRONG", 1, 0);
			MessageDispatcher.SendMessage(this, "OnWrong", 1, 0);
			MessageDispatcher.SendMessage(this, "NegativeAudio", 1, 0);



		}
	}

	public void onLastBubble()
	{


	}
	IEnumerator putbackOblong(){
		yield return new WaitForSeconds(8);
		bobbleScore.transform.position=bobbleScorePos;
		MessageDispatcher.SendMessage(this, "GameDecider", 1, 0);
		MessageDispatcher.SendMessage(this, "QUESTIONOVER", 4f, 0);
	}
	public void bubbleComplete(int num){
		bubbles[num].SetActive(false);
		if (num== 16)
        {
        
        }
		if (num == 18)
		{
	

		}
	}
}
