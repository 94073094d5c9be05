/*
 * Runs one play session as a state machine over the static gameState, which Box reads to decide
 * when to drag and shoot. Start loads the saved upgrades through SetValues, StartGame enters GAME,
 * and Gameover either offers a rewarded continue with a five-second countdown or shows the
 * game-over panel, which banks the score into PTS. A continue runs ShowRewardedVideo, then
 * ContinueGame one second later, then resumes on the next tap. The pause and quit panels freeze
 * the game with Time.timeScale, and Home reloads the scene to reset everything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class GameController : Singleton<GameController>
{
    /// <summary>
    /// Static, so Box reads it without holding a reference. Home sets it back to MENU before the
    /// reload.
    /// </summary>
    public static GameState gameState;

    public float ScreenWidth;
    public GameObject sceneParent;
    public GameObject boxParent;

    [Header("Balls")]
    public Transform nonActiveBalls;
    public Transform activeBalls;
    public float ballShootRate;
    public bool isMaxShootRate = false;
    public float ballSpeed;
    public int ballPower;

    [Header("Score")]
    public int score = 0;
    public Text scoreText;
    public int HighScore;
    public GameObject newHighScore;
    bool isNewHighScore;
    public int PTS = 0;

    [Header("Block")]
    public Sprite[] BLOCKS;
    public float blockHeight;
    public int TotalNumbers;
    public Color startColor;
    public Color endColor;
    public ParticleSystem blockBreakParticle;

    public int minBlockNumber;
    public int maxBlockNumber;

    public float scrollSpeed = -3f;
    public float blockDiff = 12f;
    public int numberOfBlocksCrossed;

    [Header("Upgrade Level PTS")]
    public int[] levelPTS;

    [Header("PANELS")]
    public GameObject SPLASH_PANEL;
    public GameObject inAppGO;
    public GameObject GAMEOVER_PANEL;
    public GameObject gameOverButtons;
    public GameObject PAUSE_PANEL;
    public bool isPauseEnabled;
    public GameObject PauseButton;
    public GameObject UPGRADE_PANEL;
    public Button upgradeButton;
    public bool isUpgradeOpen;
    public GameObject QUIT_PANEL;
    public bool isQuit = false;
    public GameObject ONEMORELIFE;
    /// <summary>
    /// continueGame limits the continue offer to once per scene load. isCountdown and countdownTime
    /// drive the five-second decision bar in Update.
    /// </summary>
    bool continueGame;
    bool isCountdown;
    float countdownTime;

    public Image barFill;
    bool canContinue;
    /// <summary>
    /// canContinue is set after a successful rewarded video. hasContinued makes the resume tap fire
    /// only once.
    /// </summary>
    bool hasContinued;

    public GameObject popupBG;



    public enum GameState
    {
        MENU,
        GAME,
        CONTINUE,
        GAMEOVER

    }

    public static GameController instance;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Analytics.CustomEvent(SceneManager.GetActiveScene().name + "Started");
        FirebaseAnalytics.LogEvent("LevelProgression", "Started", SceneManager.GetActiveScene().name);

        AdsController.Instance.SHOW_MAIN_MENU_AD();
        if (MyUtils.GetBool(MyConstants.IS_INAPP))
        {
            inAppGO.SetActive(false);
        }

        SetValues();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isQuit)
            {
                Quit();                       
            }           
        }

        if (isCountdown)
        {
            countdownTime -= Time.deltaTime;
            // The bar drains from 1 to 0 over five seconds; for example, 2.5 seconds left gives a
            // fill of 0.5.
            barFill.fillAmount = countdownTime / 5f;
            if (countdownTime <= 0)
            {
                isCountdown = false;
                iTween.ScaleTo(ONEMORELIFE, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "islocal", true,
                             "easetype", iTween.EaseType.easeInBack));
                // Waits for the 0.3-second shrink tween to finish. Because continueGame is already
                // true, this second Gameover call goes straight to the game-over panel.
                Invoke(nameof(Gameover), 0.3f);
            }
        }
        // After a successful continue the game stays in CONTINUE until the player taps, so play
        // does not resume under their finger.
        if (canContinue && !hasContinued)
        {
            if (Input.GetMouseButtonDown(0))
            {
                hasContinued = true;
                gameState = GameState.GAME;
            }
        }
    }

    public void SetValues()
    {
        // orthographicSize is half the view height, so the width is 2 × size × aspect; for
        // example, 10 × 1080/1920 gives 5.625 units.
        ScreenWidth = Camera.main.orthographicSize * 2f * Screen.width / Screen.height;

        ballSpeed = MyUtils.GetFloat(MyConstants.SHOOTING_SPEED);
        ballPower = MyUtils.GetInt(MyConstants.SHOOTING_POWER);
        // The block numbers scale with the upgrades. With speed 1 and power 1 the range is 1 to
        // 10, so TotalNumbers is 10. With speed 1.5 and power 3, the ceiling of 4.5 is 5, giving a
        // range of 5 to 50 and 46 values.
        int Base = Mathf.CeilToInt(ballSpeed * ballPower);  //Ceil to high number
        minBlockNumber = Base;
        maxBlockNumber = Base * 10;
        TotalNumbers = maxBlockNumber + 1 - minBlockNumber;
        ballShootRate = MyUtils.GetFloat(MyConstants.BALL_SHOOT_RATE);
        isMaxShootRate = MyUtils.GetBool(MyConstants.IS_MAX_SHOOT_RATE);

        HighScore = MyUtils.GetInt(MyConstants.HIGHSCORE);
        PTS = MyUtils.GetInt(MyConstants.PTS);
    }

    //called on tap to start
    public void StartGame()
    {
        upgradeButton.interactable = false;
        SplashPanel.instance.DisableSplashAnimation();
        sceneParent.transform.parent.gameObject.SetActive(true);
        // Putting the box under sceneParent makes the later scale-down tweens on sceneParent
        // shrink the shooter along with the blocks.
        boxParent.transform.parent = sceneParent.transform;
        gameState = GameState.GAME;
    }

    public void DestroyBall(Transform ball)
    {
        // Returns the ball to the pool that Box.NormalShoot draws from; the ball is reused instead
        // of destroyed.
        ball.parent = nonActiveBalls;
    }

    public void IncreaseBallSize()
    {
        Debug.Log("Increase");
        // Ball size comes from the parent's scale, since each ball keeps a local scale of one.
        activeBalls.localScale = Vector3.one;
    }

    public void DecreaseBallSize()
    {
        activeBalls.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    public void PlayBlockBreakParticle(Transform block)
    {
        // Places the burst half a block height below the block's position.
        blockBreakParticle.transform.position = new Vector3(block.position.x,
                                                            block.position.y - blockHeight/2,
                                                            0f);
        blockBreakParticle.Play();
    }

    public void ScaleDownBlocksAndShooter()
    {
        iTween.ScaleTo(sceneParent, iTween.Hash("scale", new Vector3(0.81f, 0.81f, 0.81f), "time", 2, "islocal", true,
                "easetype", iTween.EaseType.linear));
    }


    public void IncreaseNumberOfBlocksCrossed()
    {
        numberOfBlocksCrossed += 1;
        // Both checks use equality, so each step happens once per session. The 0.19 shrink takes a
        // scale of 1 down to 0.81.
        if (numberOfBlocksCrossed == 10)
        {
            //call generator, send 5 blocks
            BlockGenerator.instance.isFiveBlock = true;

            //scale down the game
            Vector3 scale = sceneParent.transform.localScale;
            iTween.ScaleTo(sceneParent, iTween.Hash("scale", new Vector3(scale.x - 0.19f, scale.y - 0.19f, 0f), "time", 1.5f, "islocal", true,
                                                    "easetype", iTween.EaseType.linear));

            //reduce space between blocks
            blockDiff = 8f;
        }

        // Shrinks the gap between blocks from 12 to 8 at 10 blocks crossed, and then to 6 at 15.
        if (numberOfBlocksCrossed == 15)
        {
            blockDiff = 6f;
        }
    }


    public void IncreaseScore(int increaseBy = 1)
    {
        score += increaseBy;

        // HighScore is the value loaded in SetValues. The popup tween restarts on every point
        // scored above it.
        if (score > HighScore)
        {
            iTween.ScaleTo(newHighScore, iTween.Hash("scale", Vector3.one, "time", 0.5f, "islocal", true,
                     "easetype", iTween.EaseType.easeOutBack));
            isNewHighScore = true;
        }

        // From 1000 the score is shown in thousands; for example, 2500 shows as "2.5 K".
        if (score >= 1000)
        {
            scoreText.text = IntToKValue(score).ToString() + " K";
        }
        else
        {
            scoreText.text = score.ToString();
        }
    }

    public double IntToKValue(double currScore)
    {
        // Math.Round with no mode uses banker's rounding to two decimal places.
        currScore = currScore / 1000;
        return System.Math.Round(currScore, 2);
    }

    public void OpenUpgradePopupFromSplash()
    {
        SoundController._SC.PlayButtonTap();
        isUpgradeOpen = true;
        UpgradePopup.instance.SetPopup();
        iTween.ScaleTo(UPGRADE_PANEL, iTween.Hash("scale", Vector3.one, "time", 0.3f, "islocal", true,
                     "easetype", iTween.EaseType.easeOutBack));
    }

    public void CloseUpgradePopupOnSplash()
    {
        isUpgradeOpen = false;
        iTween.ScaleTo(UPGRADE_PANEL, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "islocal", true,
                     "easetype", iTween.EaseType.easeInBack));
    }

    public void Gameover()
    {
        gameState = GameState.GAMEOVER;

        // The continue is offered only when it has not been used, the score is at least 100, and a
        // rewarded video is ready. Otherwise the run ends at once.
        if (!continueGame && score >= 100 && AdsController.Instance.IS_REWARDED_VIDEO_AVAILABLE())
        {
            //start countdown
            //enable rewarded video
            gameState = GameState.CONTINUE;
            continueGame = true;
            countdownTime = 5;
            isCountdown = true;
            ONEMORELIFE.SetActive(true);
        }
        else
        {
            ShowGameoverPanel();
        }

    }

    public void ShowGameoverPanel()
    {
        Analytics.CustomEvent(SceneManager.GetActiveScene().name + "Failed");
        FirebaseAnalytics.LogEvent("LevelProgression", "Failed", SceneManager.GetActiveScene().name);

        
        GAMEOVER_PANEL.SetActive(true);        
        // The score is added to the saved upgrade currency before UpgradePopup.SetPopup reads it.
        PTS += score;
        MyUtils.SetInt(MyConstants.PTS, PTS);
        iTween.MoveTo(gameOverButtons, iTween.Hash("position", Vector3.zero, "time", 0.3f, "islocal", true,
             "easetype", iTween.EaseType.easeOutBack));

        // The upgrade panel starts 1000 units above and slides in. Its scale is set to one because
        // CloseUpgradePopupOnSplash may have left it at zero.
        UPGRADE_PANEL.transform.localPosition = new Vector3(0f, 1000f, 0f);
        UPGRADE_PANEL.transform.localScale = Vector3.one; 
        UpgradePopup.instance.SetPopup();
        iTween.MoveTo(UPGRADE_PANEL, iTween.Hash("position", Vector3.zero, "time", 0.3f, "islocal", true,
                     "easetype", iTween.EaseType.easeOutBack));


        // The high score is saved only when the run beat the stored best.
        if (isNewHighScore)
        {
            MyUtils.SetInt(MyConstants.HIGHSCORE, score);
        }
    }

    public void Home()
    {
        gameState = GameState.MENU;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        // Time.timeScale is global and survives scene loads, so it is restored here in case a
        // pause or quit panel froze it.
        Time.timeScale = 1f;
    }

    public void Rate()
    {
        SoundController._SC.PlayButtonTap();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.brickshooter");
    }
   
    public void Quit()
    {
        isQuit = true;
        SoundController._SC.PlayQuit();
        popupBG.SetActive(true);
        QUIT_PANEL.SetActive(true);        
        // Freezes physics, Update countdowns based on deltaTime, and Invoke timers until QuitYes,
        // QuitNo or Resume restores the scale.
        Time.timeScale = 0f;
        AdsController.Instance.SHOW_GAME_EXIT_AD();
    }

    public void QuitYes()
    {
        SoundController._SC.PlayQuit();
        isQuit = false;
        Time.timeScale = 1f;
        Application.Quit();
    }

    public void QuitNo()
    {
        isQuit = true;
        SoundController._SC.PlayButtonTap();
        // If the pause panel is open underneath, time stays frozen and the backdrop stays up.
        if (!isPauseEnabled)
        {  
            Time.timeScale = 1f;
            popupBG.SetActive(false);
        }
        QUIT_PANEL.SetActive(false);
        isQuit = false;
    }

    public void PauseGame()
    {
        SoundController._SC.PlayButtonTap();
        Time.timeScale = 0f;
        popupBG.SetActive(true);
        PAUSE_PANEL.SetActive(true);      
        isPauseEnabled = true;
        AdsController.Instance.SHOW_ON_PAUSE_AD();
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        isPauseEnabled = false;
        SoundController._SC.PlayButtonTap();
        PAUSE_PANEL.SetActive(false);
        popupBG.SetActive(false);
    }

    public void ShowRewardedVideo()
    {
        Analytics.CustomEvent("RewardedClick");
        FirebaseAnalytics.LogEvent("RewardedResult", "Rewarded", "Clicked");

        isCountdown = false;
        AdsController.Instance.SHOW_REWARDED_VIDEO_AD();
        // Checks one second later, on scaled time, whether the ad's completion callback has set
        // the success flag.
        Invoke(nameof(ContinueGame), 1);
    }

    public void ContinueGame()
    {
        // The flag is set by Purchases.onRewardedVideoAdCompleted. When it is set, the shooter and
        // the blocks are repositioned and the game waits for a tap.
        if (AdsController.isRewardedVideoSuccess)
        {
            Analytics.CustomEvent("RewardedSuccess");
            FirebaseAnalytics.LogEvent("RewardedResult", "Rewarded", "Success");
            isCountdown = false;
            iTween.ScaleTo(ONEMORELIFE, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "islocal", true,
                     "easetype", iTween.EaseType.easeInBack));

            Box.instance.SetBoxForContinueGame();
            //check blocks in the scene
            BlockGenerator.instance.PositionBlocksForContinueGame();
            canContinue = true;
        }
        // Cleared either way, so one completed video grants only one continue.
        AdsController.isRewardedVideoSuccess = false;
    }

}
