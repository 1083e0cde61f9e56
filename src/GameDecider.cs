/*
 * Chooses and starts each mini-game round. Start registers for the "GameDecider" message and sends
 * it once; each game sends it again when its round ends, so rounds loop through decideGame and
 * OnStartGame. From the second round on, AdManager's OnCheckAds decides whether to start the next
 * game or hide the board. OnStartGame turns every game object off, takes the level from
 * MainAppManager (any game when the level is 12), and turns on the game with that index before
 * sending it a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;

public class GameDecider : MonoBehaviour {
    public List<GameObject> gameList;
    public GameObject gameBoard;
	public GameObject oblong;
    private int randomGame;
    private MainAppManager mainAppManager;
    public int levelNum;
    /// <summary>
    /// True only until the first decideGame call, which skips the ad check.
    /// </summary>
    private bool start;
    private void Start()
    {
        start = true;
        mainAppManager = GameObject.Find("MainAppManager").GetComponent<MainAppManager>();
        MessageDispatcher.AddListener("GameDecider", decideGame, true);
        

            // Music is turned down to 0.1 during games, but only when a MusicManager object
            // exists.
            if (GameObject.Find("MusicManager")) {
            GameObject.Find("MusicManager").GetComponent<AudioSource>().volume = 0.1f;
        }

        // Sent after AddListener so this object receives its own first request.
        MessageDispatcher.SendMessage(this, "GameDecider", 1, 0);
    }
    private void OnDisable()
    {
        MessageDispatcher.RemoveListener("GameDecider", decideGame, true);


    }
    /// <summary>
    /// The first round, sent from Start, goes straight to OnStartGame; every later call asks
    /// AdManager first.
    /// </summary>
    private void decideGame(IMessage rMessage) {
        if (!start) {
            if (!GameObject.Find("AdManager").GetComponent<AdManager>().OnCheckAds())
            {
                Debug.Log("not to ads");
                gameBoard.SetActive(true);
                OnStartGame();

            }
            else
            {
                Debug.Log("toads");
                // When an ad is due, this call starts no game.
                gameBoard.SetActive(false);


            }
        }
        else
        {
            start = false;
            OnStartGame();
        }
    }
	public void OnStartGame(){
        oblong.SetActive(false);
        gameBoard.SetActive(true);
        // Clearing every game first leaves only the chosen one active.
        for (int i = 0; i < gameList.Count; i++)
        {
            gameList[i].SetActive(false);
        }
        
        // Level 12 stands for past the last level. Random.Range with ints excludes its upper bound,
        // so Range(0, 12) picks any of the twelve games, 0 to 11.
        int level = mainAppManager.levelNumber;
        if (level == 12)
        {
            level = UnityEngine.Random.Range(0, 12);
        }
        // levelNum keeps the game actually played, including the pick made for level 12.
        levelNum = level;
        // gameList is indexed by level, so its order must match these cases and it needs twelve
        // entries. Each game is activated before its message is sent, since the shown games add
        // their listeners in OnEnable. Cases 0, 1, 2, 5 and 6 hide the board. A level below 0 or
        // above 12 reaches default and starts nothing.
        switch (level)
        {

            case 0: // bubble matching
                oblong.SetActive(true);
                gameBoard.SetActive(false);
                gameList[level].SetActive(true);
                MessageDispatcher.SendMessage(this, "BubbleGame", 1, 0);
                break;
            case 1:// big small
                gameBoard.SetActive(false);
                gameList[level].SetActive(true);
                MessageDispatcher.SendMessage(this, "SizeGame", 1, 0);
                break;
            case 2://most least
                gameBoard.SetActive(false);
                gameList[level].SetActive(true);
                MessageDispatcher.SendMessage(this, "MostLeastGame", 1, 0);
                break;
            case 3://missing num
                gameList[level].SetActive(true);
                MessageDispatcher.SendMessage(this, "MissingNumGame", 1, 0);
                break;
            case 4://next pattern
                gameList[level].SetActive(true);
                MessageDispatcher.SendMessage(this, "NextPatternGame", 1, 0);
                break;
            case 5://first letter
                gameBoard.SetActive(false);
                gameList[level].SetActive(true);
                MessageDispatcher.SendMessage(this, "FirstLetterGame", 1, 0);
                break;
            case 6://spelling
                gameBoard.SetActive(false);

                gameList[level].SetActive(true);
                MessageDispatcher.SendMessage(this, "SpellGame", 1, 0);
                break;
            case 7:
                gameList[level].SetActive(true);

                MessageDispatcher.SendMessage(this, "ShapeGame", 1, 0);
                break;
            case 8:
                gameList[level].SetActive(true);

                MessageDispatcher.SendMessage(this, "NumberMatchGame", 1, 0);
                break;
            case 9:
                gameList[level].SetActive(true);

                MessageDispatcher.SendMessage(this, "ObjectMatchGame", 1, 0);
                break;
            case 10:
                gameList[level].SetActive(true);

                MessageDispatcher.SendMessage(this, "ColorMatchGame", 1, 0);
                break;
            case 11:
                gameList[level].SetActive(true);

                MessageDispatcher.SendMessage(this, "PatternGame", 1, 0);
                break;
            default:

                break;
        }
    }
}
