/*
 * Runs the game as a state machine over title, controls, credits, playing, dead and victory,
 * polling input in Update each frame and switching GUI objects, cameras and music to match the
 * current state. Starting, retrying or advancing all go through ResetLevel, which clears the maze,
 * restarts the countdown and starts a coroutine that builds a level sized by currentLevel.
 * NanoDied and LevelComplete only record why play ended and change state, and Update then draws
 * the matching screen. In playing, a ten second countdown runs before the nano camera takes over
 * and nano is sent StartGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
    public GameState currentGameState = GameState.title;

    public GameObject nano;
    public GameObject titleScreen;

    public GameObject titleScreenTexture;
    public GameObject controlsScreenTexture;

    public GameObject overheadCamera;

    public GameObject nanoCamera;

    public AudioClip titleMusic;
    public AudioClip gameMusic;

    //All GUI Vars
    public GameObject titleGui3d;
	public GameObject infoGui3d;
	public GameObject winDeathGui3d;
	public GUIText onScreenText;
    public GUIText onScreenText2;
    public GUIText redCountText;
    public GUIText creditsText;
	public GameObject titleHeart;

	MazeGen mazeGen;
    /// <summary>
    /// Empty means no cause was given; Update maps "wrong", "hit" and "slow" to advice text, and
    /// any other string leaves the advice label as it was.
    /// </summary>
    string cause = string.Empty;

	public UILabel levelLabel;
	public UILabel timeTilStartLabel;
	public UILabel statusLabel;
	public UILabel adviceLabel;

	Vector3 nanoStart;

	/// <summary>
	/// False during the pre-level countdown; the playing state sets it true once the delay has
	/// passed.
	/// </summary>
	bool gameStarted;
	float startTime;
	public int currentLevel = 1;
	public bool levelLoaded;
	Vector3 textMidPos;
	Vector3 textBottomPos;
	/// <summary>
	/// Set by LevelComplete to a value from 0 to 3, which picks one of four win messages.
	/// </summary>
	int victoryClause;
	float winTime;

    public enum GameState
    {
        title,
        controls,
        credits,
        playing,
        dead,
        victory,
    }

    void Start()
    {
		mazeGen = GetComponent<MazeGen>();
		nanoStart = nano.transform.position;
		currentGameState = GameState.title;
        onScreenText.text = string.Empty;
        overheadCamera.active = true;
        nanoCamera.SetActive(false);
		winDeathGui3d.SetActive(false);

		// GUIText positions are in viewport units from 0 to 1, so this centres the title
		// horizontally and a little above the middle.
		onScreenText.transform.position = new Vector3(0.5f, 0.6f, 1f);
		// Saves onScreenText2's original position; the title state moves that text down to
		// textBottomPos.
		textMidPos = onScreenText2.transform.position;
		textBottomPos = new Vector3(0.5f, 0.4f, 1f);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        switch (currentGameState)
        {
            case GameState.title:
				titleHeart.SetActiveRecursively(true);
                // Restarts the title music if nothing is playing or the game music is left over
                // from a finished run.
                if (!audio.isPlaying || audio.clip==gameMusic)
                {
                    audio.clip = titleMusic;
                    audio.Play();
                }
                levelLoaded = false;
                onScreenText.text = "Love Bomb";
                onScreenText2.transform.position = textBottomPos;
                onScreenText2.text = "Press Start to Play";
                redCountText.text = string.Empty;
                creditsText.text = string.Empty;
                if (titleScreen)
                {
                    titleScreen.SetActiveRecursively(true);
                }
                // Space, the Start button or Fire1 all begin play; ResetLevel starts building the
                // level while the countdown runs.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Start") || Input.GetButtonDown("Fire1"))
                {
                    //StartGame
					currentGameState = GameState.playing;
					ResetLevel();
                    startTime = Time.time;
                    overheadCamera.active = true;
                    titleScreenTexture.active = false;
                    controlsScreenTexture.active = false;
					titleGui3d.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    currentGameState = GameState.controls;
                }
                if (Input.GetKeyDown(KeyCode.C))
                {
                    currentGameState = GameState.credits;
                }
                break;
            case GameState.playing:
				titleHeart.SetActiveRecursively(false);
                if (!gameStarted)
                {
					infoGui3d.SetActive(true);
					levelLabel.text = "Level "+currentLevel;
					int delay = 10;
                    if (Time.time > startTime + delay)
                    {
                        nanoCamera.SetActive(true);
                        overheadCamera.active = false;
                        infoGui3d.SetActive(false);
						gameStarted = true;

						// DontRequireReceiver keeps the call from logging an error if nano has no
						// StartGame method.
						nano.SendMessage("StartGame", SendMessageOptions.DontRequireReceiver);
						if (audio.clip != gameMusic) 
						{
							audio.clip = gameMusic;
							audio.Play();
						}
                    }
                    else
                    {
						// Rounds up so the label never shows 0 early: with startTime 5 and
						// Time.time 7.3 it shows ceil(7.7) = 8.
						int secondsTilStart = (int)Mathf.Ceil(startTime + delay-Time.time);
						timeTilStartLabel.text = string.Empty+secondsTilStart;
                    }
                }
				else
				{
					onScreenText.text=string.Empty;
					// R rebuilds the current level mid-run; ResetLevel clears gameStarted and
					// resets startTime, so the countdown starts over.
					if (Input.GetKeyDown(KeyCode.R))
                    {
						ResetLevel();
					}
				}
                break;
            case GameState.dead:
				levelLoaded = false;
				winDeathGui3d.SetActive(true);
				statusLabel.text = "FAIL";
                if (cause==string.Empty)
                    adviceLabel.text = "Try again.";
              else if (cause == "wrong")
                   adviceLabel.text = "Wrong Way!";
				else if(cause=="hit")
					adviceLabel.text = "Avoid the crud!";
				else if(cause=="slow")
				adviceLabel.text = "You should have turned.";
            
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Start") ||Input.GetButtonDown("Fire1"))
                {
					ResetLevel();
                    onScreenText.text = string.Empty;

					gameStarted = false;
					currentGameState = GameState.playing;
					startTime = Time.time;
					overheadCamera.active = true;
					infoGui3d.SetActive(true);
					winDeathGui3d.SetActive(false);
                }
                break;
            case GameState.victory:
				// Waits 1.5 seconds after winTime before showing the win screen and accepting
				// input.
				if(Time.time-winTime>1.5f)
				{
					levelLoaded = false;
					winDeathGui3d.SetActive(true);
					statusLabel.text = "WIN!";
					if(victoryClause==0)
            adviceLabel.text = "Boom.";
          else if(victoryClause==1)
          	adviceLabel.text = "Sweet Victory.";
          else if(victoryClause==2)
						adviceLabel.text = "Level Complete.\nSuper Duper!";
					else if(victoryClause==3)
						adviceLabel.text = "Level Complete.";
				
					gameStarted = false;
					if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Start") || Input.GetButtonDown("Fire1"))
                    {
						// LevelComplete has already incremented currentLevel, so this builds the
						// next, larger level.
						ResetLevel();

						currentGameState = GameState.playing;
						startTime = Time.time;
						overheadCamera.active = true;
						winDeathGui3d.SetActive(false);
						infoGui3d.SetActive(true);
					}
				}
                break;
        }
    }

	/// <summary>
	/// Shared by every path into play: puts nano back at the origin, clears the maze and restarts
	/// the countdown clock.
	/// </summary>
	void ResetLevel()
	{
		gameStarted = false;
		nano.transform.position = Vector3.zero;
		nano.transform.rotation = Quaternion.identity;
		mazeGen.ClearLevel();
		StartCoroutine(GenerateMapWait(currentLevel));

		startTime = Time.time;
		overheadCamera.active = true;
	}

    /// <summary>
    /// The parameter shadows the field, so this.cause is needed to store it for the dead state's
    /// advice text.
    /// </summary>
    void NanoDied(string cause)
    {
        this.cause = cause;
        currentGameState = GameState.dead;
		gameStarted = false; 
    }

	void LevelComplete() 
	{
        // Integer Range excludes the upper bound, so the result is 0 to 3.
        victoryClause = UnityEngine.Random.Range(0, 4);
		// Incremented here, before the win screen, so the label and the next ResetLevel both use
		// the new level number.
		currentLevel++;
        currentGameState = GameState.victory;
		winTime = Time.time;
	}

	/// <summary>
	/// The size argument is currentLevel; after generating, the loop yields one frame at a time
	/// until levelLoaded becomes true, and nothing in this class sets it true.
	/// </summary>
	IEnumerator GenerateMapWait(int size)
	{
		mazeGen.GenerateLevel(size);
		do
		{
			yield return null;
		}
		while(!levelLoaded);
	}
}
