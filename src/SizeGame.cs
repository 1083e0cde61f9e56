/*
 * Runs a biggest-or-smallest number round. Three bubbles fly in from an off-screen point while
 * growing from zero scale, each showing a number sprite, and the player taps the largest or the
 * smallest. onSizeGame first picks the question and the bubble that will hold the answer, then
 * redraws numbers until that bubble really holds the extreme value. checkifCorrect judges a tap by
 * bubble index; a right one flies to the world origin, and MyCallback puts the bubbles back and
 * reports the round over.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
public class SizeGame : MonoBehaviour {

    public GameObject[] bubbles;
    public Sprite[] spriteNum;
    /// <summary>
    /// Home positions captured each round before the bubbles are moved. They are the fly-in targets
    /// and what MyCallback restores.
    /// </summary>
    private Vector3[] btnPos;
    private int num1;
    private int num2;
    private int num3;
    /// <summary>
    /// Index of the bubble that holds the right number.
    /// </summary>
    private int answer;
    /// <summary>
    /// 0 asks for the biggest, 1 for the smallest.
    /// </summary>
    private int bigsmall;
    public TextMeshProUGUI textQuestion;

    void OnEnable() {
        com.ootii.Messages.MessageDispatcher.AddListener("SizeGame", onSizeGame,true);
    }
    void OnDisable() {
        com.ootii.Messages.MessageDispatcher.RemoveListener("SizeGame", onSizeGame, true);
    }

    void onSizeGame(com.ootii.Messages.IMessage rMessage) {
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
        // Range with int bounds gives 0 to 4. A value of 0 puts the answer in bubble 0, 2 or 4
        // puts it in bubble 1, and 1 or 3 puts it in bubble 2.
        int pickPos = UnityEngine.Random.Range(0, 5);
        // Also 0 to 4, so 0 or 1 asks for the biggest and 2 to 4 for the smallest.
        int ranQuestion = UnityEngine.Random.Range(0, 5);
        btnPos = new Vector3[3];
        bubbles[0].SetActive(true);
        bubbles[1].SetActive(true);
        bubbles[2].SetActive(true);

        // Saved before the move below, because the tweens need these as targets.
        btnPos[0] = bubbles[0].transform.position;
        btnPos[1] = bubbles[1].transform.position;
        btnPos[2] = bubbles[2].transform.position;
        // Start point and zero scale for the fly-in tweens further down.
        bubbles[0].transform.position = new Vector3(10f,-5f,0f);
        bubbles[1].transform.position = new Vector3(10f,-5f,0f);
        bubbles[2].transform.position = new Vector3(10f,-5f,0f);
        bubbles[0].transform.localScale = new Vector3(0f,0f,0f);
        bubbles[1].transform.localScale = new Vector3(0f,0f,0f);
        bubbles[2].transform.localScale = new Vector3(0f,0f,0f);
        string msg = string.Empty;
        if (ranQuestion == 0 || ranQuestion == 5 || ranQuestion == 1) {
            bigsmall = 0;
            msg = "biggest";
            textQuestion.text = "Which one is the biggest?";
        }
        if (ranQuestion == 2 || ranQuestion == 4 || ranQuestion == 3) {
            bigsmall = 1;
            msg = "smallest";
            textQuestion.text =   "Which one is the smallest?";
        }
        if (pickPos == 0 || pickPos == 5) {
            answer = 0;
            if (bigsmall == 0) {
                // Numbers are 1 to 9 and all different, and the loop retries until num1 is the
                // largest. For example, 7, 3, 5 passes and 4, 8, 2 is redrawn.
                do {
                    num1 = UnityEngine.Random.Range(1, 10);
                    num2 = UnityEngine.Random.Range(1, 10);
                    num3 = UnityEngine.Random.Range(1, 10);
                } while (num1 == num2 || num1 == num3 || num2 == num3
                || num1 < num2 || num1 < num3);
            }
            else {
                // Same draw, but num1 must be the smallest.
                do {
                    num1 = UnityEngine.Random.Range(1, 10);
                    num2 = UnityEngine.Random.Range(1, 10);
                    num3 = UnityEngine.Random.Range(1, 10);
                } while (num1 == num2 || num1 == num3 || num2 == num3
                || num1 > num2 || num1 > num3);
            }
        }
        if (pickPos == 2 || pickPos == 4) {
            answer = 1;
            if (bigsmall == 0) {
                // Retries until num2 is the largest; below, until it is the smallest.
                do {
                    num1 = UnityEngine.Random.Range(1, 10);
                    num2 = UnityEngine.Random.Range(1, 10);
                    num3 = UnityEngine.Random.Range(1, 10);
                } while (num1 == num2 || num1 == num3 || num2 == num3
                || num2 < num1 || num2 < num3);
            }
            else {
                do {
                    num1 = UnityEngine.Random.Range(1, 10);
                    num2 = UnityEngine.Random.Range(1, 10);
                    num3 = UnityEngine.Random.Range(1, 10);
                } while (num1 == num2 || num1 == num3 || num2 == num3
                || num2 > num1 || num2 > num3);
            }
        }
        if (pickPos == 1 || pickPos == 3) {
            answer = 2;
            if (bigsmall == 0) {
                // Retries until num3 is the largest; below, until it is the smallest.
                do {
                    num1 = UnityEngine.Random.Range(1, 10);
                    num2 = UnityEngine.Random.Range(1, 10);
                    num3 = UnityEngine.Random.Range(1, 10);
                } while (num1 == num2 || num1 == num3 || num2 == num3
                || num3 < num1 || num3 < num2);
            }
            else {
                do {
                    num1 = UnityEngine.Random.Range(1, 10);
                    num2 = UnityEngine.Random.Range(1, 10);
                    num3 = UnityEngine.Random.Range(1, 10);
                } while (num1 == num2 || num1 == num3 || num2 == num3
                || num3 > num1 || num3 > num2);
            }
        }
        // Each number indexes spriteNum directly, so spriteNum needs entries through index 9, and
        // index 0 is never shown.
        bubbles[0].transform.FindChild("Image").gameObject.GetComponent<Image>().sprite = spriteNum[num1];
        bubbles[1].transform.FindChild("Image").gameObject.GetComponent<Image>().sprite = spriteNum[num2];
        bubbles[2].transform.FindChild("Image").gameObject.GetComponent<Image>().sprite = spriteNum[num3];
        // Each bubble moves and grows over 1.5 seconds at the same time, ending at its home spot
        // at full scale.
        bubbles[0].transform.DOMove(btnPos[0], 1.5f);
        bubbles[1].transform.DOMove(btnPos[1], 1.5f);
        bubbles[2].transform.DOMove(btnPos[2], 1.5f);
        bubbles[0].transform.DOScale(new Vector3(1f,1f,1f),1.5f);
        bubbles[1].transform.DOScale(new Vector3(1f,1f,1f),1.5f);
        bubbles[2].transform.DOScale(new Vector3(1f,1f,1f),1.5f);


        
        // msg names the asked extreme and goes with the game name to QuestionAudio.
        string[] param = {"SizeGame", msg};
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "QuestionAudio", param, 0);
    }

    public void checkifCorrect(int num) {
	    if(num == answer){
			bubbles[num].transform.DOMove(new Vector3(0,0,0),1.5f).OnComplete(MyCallback);
			// Disabling the button stops repeat taps during the 1.5 second flight, and MyCallback
			// re-enables it.
			bubbles[num].GetComponent<Button>().enabled = false;
            // Hidden bubbles come back only when the next onSizeGame activates them.
            for(int i = 0; i < 3; i++) { if (i != num)  { bubbles[i].SetActive(false); } }
			com.ootii.Messages.MessageDispatcher.SendMessage (this, "OnParticle", bubbles [num].transform.position, 0);
	        com.ootii.Messages.MessageDispatcher.SendMessage (this, "OnCorrect", 1, 0);
	        com.ootii.Messages.MessageDispatcher.SendMessage (this, "PositiveAudio", 1, 0);
	    }else{
	        com.ootii.Messages.MessageDispatcher.SendMessage (this, "AUDIOFXWRONG", 1, 0);
	        com.ootii.Messages.MessageDispatcher.SendMessage (this, "OnWrong", 1, 0);
	        com.ootii.Messages.MessageDispatcher.SendMessage (this, "NegativeAudio", 1, 0);
	    }
    }
    public void MyCallback(){
        // The answer bubble is left active at its home spot, and the other two stay hidden.
        bubbles[0].transform.position = btnPos[0];
        bubbles[1].transform.position = btnPos[1];
        bubbles[2].transform.position = btnPos[2];
        bubbles[answer].GetComponent<Button>().enabled = true;
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "GameDecider", 1, 0f);
        com.ootii.Messages.MessageDispatcher.SendMessage(this, "QUESTIONOVER", 1f, 0f);
    }
}
