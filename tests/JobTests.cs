/*
 * Drives the whole game through the GameTest harness, one test per feature. Each test launches
 * with chosen saved prefs, then uses Host to tap, drag, click and press keys. It advances
 * simulated time with Host.Run, Host.Step or Until, and reads back scene objects, GameController
 * fields, PlayerPrefs and Host.log. Effects outside the scene, such as sounds, particles, ads,
 * URLs and purchases, show up as prefixed lines in Host.log. The seconds passed to Run are tied to
 * the game's animations and timers, so changing a tween or delay in the game usually means
 * changing the timings here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, each through the scene that example/ builds.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void FirstLaunchSeedsDefaultsOnceThenLoadsMain()
    {
        // Begin alone starts scene 0 on an empty prefs file, so these four values are the
        // first-launch defaults, already written before any frame runs.
        Begin();
        Assert.Equal(0.2f, PlayerPrefs.GetFloat(MyConstants.BALL_SHOOT_RATE));
        Assert.Equal(1f, PlayerPrefs.GetFloat(MyConstants.SHOOTING_SPEED));
        Assert.Equal(1, PlayerPrefs.GetInt(MyConstants.SHOOTING_POWER));
        Assert.Equal(1, PlayerPrefs.GetInt(MyConstants.SOUND_ON));
        // The splash scene is still showing at 1.9 s, and Main has loaded by 2.1 s.
        Host.Run(1.9f);
        Assert.Equal("WelterenSplash", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);

        PlayerPrefs.SetInt(MyConstants.PTS, 70);
        // A second start on the same file still reads 70, so the first-launch defaults are not
        // written again over saved progress.
        Scenes.Start(prefs);
        Assert.Equal(70, PlayerPrefs.GetInt(MyConstants.PTS));
    }

    [Fact]
    public void MenuSlidesInWithSavedValuesAndBannerAndIgnoresEarlyTaps()
    {
        Begin();
        PlayerPrefs.SetInt(MyConstants.HIGHSCORE, 1234);
        // This is the same 2.9 s that Launch spends, split so the Play tap lands at 2.3 s, while
        // the menu is still sliding in. That tap must leave the state at MENU and Top at its
        // off-screen y of 500.
        Host.Run(2.3f);
        Click("Play");
        Assert.Equal(GameController.GameState.MENU, GameController.gameState);
        Assert.Equal(500, Find("Top").transform.localPosition.y);

        Host.Run(0.6f);
        Assert.Equal(0, Find("Top").transform.localPosition.y);
        // 1234 displays as "1.23 K", and Speed and Power show the default level 1; the menu also
        // logs a banner ad request.
        Assert.Equal(("1", "1", "1.23 K"), (Text("Speed"), Text("Power"), Text("HighScore")));
        Assert.Contains("ad: banner 0", Host.log);
    }

    [Fact]
    public void SoundButtonFlipsTheSettingAndIconAndSilencesSounds()
    {
        Launch();
        // Turning sound off sets SOUND_ON to 0 and swaps the icon, and the next button tap logs no
        // sound line; turning it back on restores the ButtonTap sound.
        Click("Sound");
        Assert.Equal(0, PlayerPrefs.GetInt(MyConstants.SOUND_ON));
        Assert.Equal("sound off", Find("Sound").GetComponent<Image>().sprite.name);
        Host.log.Clear();
        Click("Upgrade");
        Assert.DoesNotContain(Host.log, line => line.StartsWith("sound:"));

        Click("Sound");
        Assert.Equal(1, PlayerPrefs.GetInt(MyConstants.SOUND_ON));
        Assert.Equal("sound on", Find("Sound").GetComponent<Image>().sprite.name);
        Host.log.Clear();
        Click("Upgrade");
        Assert.Contains("sound: ButtonTap", Host.log);
    }

    [Fact]
    public void UpgradeShopSpendsPtsOnSpeedAndPower()
    {
        // With 300 PTS saved, speed costs 50 at level 1, leaving 250, and the power upgrade then
        // takes another 50, leaving 200.
        Launch((MyConstants.PTS, 300));
        Click("Upgrade");
        Host.Run(0.4f);
        Assert.Equal(Vector3.one, Find("UpgradePanel").transform.localScale);
        Assert.Equal(("300 PTS", "50 PTS", "Level 1"), (Text("PTS"), Text("SpeedCost"), Text("SpeedLevel")));

        // One speed upgrade moves the shoot rate from 0.2 to 0.18 and the shooting speed from 1 to
        // 1.5, and raises the speed level to 2 and its next cost to 200.
        Click("UpgradeSpeed");
        Assert.Equal(0.18f, PlayerPrefs.GetFloat(MyConstants.BALL_SHOOT_RATE), 4);
        Assert.Equal(1.5f, PlayerPrefs.GetFloat(MyConstants.SHOOTING_SPEED));
        Assert.Equal(("250 PTS", "200 PTS", "Level 2"), (Text("PTS"), Text("SpeedCost"), Text("SpeedLevel")));
        // One power upgrade takes power from 1 to 3, after which the game's block range reads 5 to
        // 50.
        Click("UpgradePower");
        Assert.Equal(3, PlayerPrefs.GetInt(MyConstants.SHOOTING_POWER));
        Assert.Equal(("200 PTS", "Level 2", "3"), (Text("PTS"), Text("PowerLevel"), Text("Power")));
        Assert.Equal((5, 50), (Game.minBlockNumber, Game.maxBlockNumber));

        // Play while the upgrade panel is open scales the panel back to zero and leaves the state
        // at MENU.
        Click("Play");
        Host.Run(0.4f);
        Assert.Equal(Vector3.zero, Find("UpgradePanel").transform.localScale);
        Assert.Equal(GameController.GameState.MENU, GameController.gameState);
    }

    [Fact]
    public void TapOnTheMenuStartsARunAndTheWorldScrolls()
    {
        Launch();
        StartRun();
        Assert.Equal(GameController.GameState.GAME, GameController.gameState);
        // Once a run starts, the upgrade button is disabled, Top slides back up to 500, the splash
        // panel hides, and the pause button and world appear.
        Assert.False(Game.upgradeButton.interactable);
        Assert.Equal(500, Find("Top").transform.localPosition.y);
        Assert.False(Find("SplashPanel").activeSelf);
        Assert.True(Find("Pause").activeSelf && Find("World").activeSelf);

        float row = Find("Row0").transform.position.y;
        // After 3.5 s of play Row0 has dropped by more than 10 units, and Background1 sits above
        // Background2.
        Host.Run(3.5f);
        Assert.True(Find("Row0").transform.position.y < row - 10);
        Assert.True(Find("Background1").transform.position.y > Find("Background2").transform.position.y);
    }

    [Fact]
    public void DraggingMovesTheShooterWithTheFinger()
    {
        Launch();
        StartRun();
        // At 1080 px wide the view spans 5.625 units (x from -2.8125 to 2.8125, see the fit test),
        // so 192 px is exactly 1 unit. Dragging from x 540 to 732 therefore moves the shooter 1
        // unit to x = 1, with y staying at -3.
        Host.Press(540, 500);
        Host.Run(0.1f);
        Host.Move(732, 500);
        Host.Run(0.1f);
        Host.Release();
        Assert.Equal(1, Find("Box").transform.position.x, 3);
        Assert.Equal(-3, Find("Box").transform.position.y, 3);

        // A touch that begins while no physics step runs starts a new drag where it lands.
        Click("Pause");
        // The finger does not move after Resume, so the shooter must stay at x = 1 rather than
        // follow the new touch point at x 540.
        Host.Press(540, 500);
        Host.Step();
        Click("Resume");
        Host.Run(0.1f);
        Host.Release();
        Assert.Equal(1, Find("Box").transform.position.x, 3);
    }

    [Fact]
    public void ShooterFiresPooledBallsAlternatelyAndReusesMissedOnes()
    {
        Launch();
        // The first pooled ball is captured before Play, so the test can check that Play moves
        // that same ball into ActiveBalls at index 0.
        var pool = Find("InactiveBalls").transform;
        var first = pool.GetChild(0);
        StartRun();
        var active = Find("ActiveBalls").transform;
        Assert.Equal(first, active.GetChild(0));
        // Consecutive balls sit 0.1 left and right of the shooter and fly straight up at 10 units
        // per second at the default shooting speed.
        Assert.Equal((-0.1f, 0.1f), (active.GetChild(0).localPosition.x, active.GetChild(1).localPosition.x));
        Assert.Equal(new Vector2(0, 10), first.GetComponent<Rigidbody2D>().velocity);

        Host.Press(540, 500);
        Host.Step();
        // This drags the shooter four steps of 192 px to the right, so the last ball fired misses.
        // It must rise above y 5.8, return to InactiveBalls deactivated, and later be fired again.
        Host.Move(540 + 4 * 192, 500);
        Host.Run(0.2f);
        var missed = active.GetChild(active.childCount - 1);
        Until(() => missed.parent == pool && !missed.gameObject.activeSelf);
        Assert.True(missed.position.y > 5.8f);
        Until(() => missed.parent == active && missed.gameObject.activeSelf);
    }

    [Fact]
    public void BallHitsLowerBlockNumbersAddScoreAndBreakBlocks()
    {
        // With shooting power 5, one hit scores exactly 5 and lowers the hit block's number by 5.
        Launch((MyConstants.SHOOTING_SPEED, 2f), (MyConstants.SHOOTING_POWER, 5));
        StartRun();
        var blocks = Enumerable.Range(0, 4).Select(i => BlockAt(0, i)).ToList();
        var numbers = blocks.Select(b => b.blockNo).ToList();
        Until(() => Game.score > 0);
        Assert.Equal(5, Game.score);
        Assert.Equal("5", Game.scoreText.text);
        // Exactly one of row 0's four blocks has changed after the first score, and its label and
        // colour are recomputed from its new number.
        var hit = blocks.Single(b => b.blockNo != numbers[blocks.IndexOf(b)]);
        Assert.Equal(numbers[blocks.IndexOf(hit)] - 5, hit.blockNo);
        Assert.Equal(hit.blockNo.ToString(), hit.transform.GetChild(0).GetComponent<TextMesh>().text);
        Assert.Equal(Color.Lerp(Game.startColor, Game.endColor, hit.blockNo / 91f), hit.GetComponent<SpriteRenderer>().color);

        // Further hits break that block: its sprite, collider and label turn off, a BlockBreak
        // particle line is logged, and the new-highscore badge has scaled up to 1.
        Until(() => !hit.GetComponent<SpriteRenderer>().enabled);
        Assert.False(hit.GetComponent<BoxCollider2D>().enabled);
        Assert.False(hit.transform.GetChild(0).gameObject.activeSelf);
        Assert.Contains(Host.log, line => line.StartsWith("particles: BlockBreak"));
        Assert.Equal(1, Game.newHighScore.transform.localScale.x, 2);
    }

    [Fact]
    public void RowsThatPassTheBottomComeBackAboveTheTopWithNewNumbers()
    {
        Launch();
        StartRun();
        var row0 = Find("Row0").transform;
        // Waits until Row0, having passed the bottom, is the third child of BlockGenerator; it
        // then sits 12 units above Row2, the same spacing as the reset rows at 5, 17 and 29.
        Until(() => Find("BlockGenerator").transform.GetChild(2) == row0);
        Assert.Equal(Find("Row2").transform.localPosition.y + 12, row0.localPosition.y, 3);
        for (int i = 0; i < 4; i++)
        {
            var block = BlockAt(0, i);
            Assert.True(block.GetComponent<SpriteRenderer>().enabled);
            // Each of the recycled row's four blocks is visible again with a fresh number from 1
            // to 9, coloured at number / 10 between the start and end colours.
            Assert.InRange(block.blockNo, 1, 9);
            Assert.Equal(Color.Lerp(Game.startColor, Game.endColor, block.blockNo / 10f), block.GetComponent<SpriteRenderer>().color);
        }
    }

    [Fact]
    public void BlocksPassingTheShooterRaiseTheDifficulty()
    {
        Launch();
        StartRun();
        // Ten blocks passing the shooter switch rows to five blocks and set blockDiff to 8. Then
        // 1.6 s later the scene parent has shrunk to 0.81. By 15 blocks, blockDiff is 6 and the
        // lowest row has all five blocks active.
        Until(() => Game.numberOfBlocksCrossed == 10);
        Assert.True(BlockGenerator.instance.isFiveBlock);
        Assert.Equal(8, Game.blockDiff);
        Host.Run(1.6f);
        Assert.Equal(0.81f, Game.sceneParent.transform.localScale.x, 3);
        Until(() => Game.numberOfBlocksCrossed >= 15);
        Assert.Equal(6, Game.blockDiff);
        var lowest = Find("BlockGenerator").transform.GetChild(2);
        Assert.Equal(5, Enumerable.Range(0, 5).Count(i => lowest.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void MultiplyBoosterIsTakenByTheShooterAndWearsOff()
    {
        Launch();
        StartRun();
        // Booster 1 is dropped out of reach at y 12, and booster 0 at y -1, near the shooter's y
        // of -3, so only the multiply booster is picked up.
        var other = Drop(1, 2, 12);
        Drop(0, 0, -1);
        Until(() => BoosterManager._instance.isBallMultiply);
        Assert.Equal("Multiply", Find("Caption").GetComponent<TextMesh>().text);
        Host.Step();
        // One step after the pickup the other booster is destroyed; the == null check holds
        // because a destroyed object compares equal to null.
        Assert.True(other == null);
        int Balls() => Find("ActiveBalls").transform.childCount + Find("InactiveBalls").transform.childCount;
        int balls = Balls();
        Host.Run(0.2f);
        // Within 0.2 s the ball count across both pools grows by 3.
        Assert.Equal(balls + 3, Balls());
        // The booster then winds down: the caption is blank after 1.2 s with the flash off. The
        // flash is back on within the next 2 s. After 2 more seconds the flash, isBallMultiply and
        // isBooster are all off.
        Host.Run(1);
        Assert.Equal("", Find("Caption").GetComponent<TextMesh>().text);
        Assert.False(Find("Flash").activeSelf);
        Host.Run(2);
        Assert.True(Find("Flash").activeSelf);
        Host.Run(2);
        Assert.False(Find("Flash").activeSelf || BoosterManager._instance.isBallMultiply || BoosterManager._instance.isBooster);
    }

    [Fact]
    public void TouchingTheShooterEndsTheRunAfterTheOneMoreLifeCountdown()
    {
        // With speed and power 10 saved, the run is left to play until the shooter is touched.
        Launch((MyConstants.SHOOTING_SPEED, 10f), (MyConstants.SHOOTING_POWER, 10));
        StartRun();
        Until(() => GameController.gameState != GameController.GameState.GAME);
        // Losing the first life goes to CONTINUE, not GAMEOVER: the box is hidden, a BoxBreak
        // particle line is logged and the one-more-life panel shows.
        Assert.Equal(GameController.GameState.CONTINUE, GameController.gameState);
        Assert.False(Find("box").activeSelf);
        Assert.Contains(Host.log, line => line.StartsWith("particles: BoxBreak"));
        Assert.True(Find("OneMoreLife").activeSelf);
        Host.Run(2.5f);
        // The countdown bar reads about 0.5 (precision of one decimal) at 2.5 s in, and by 5.7 s
        // the state is GAMEOVER.
        Assert.Equal(0.5f, Game.barFill.fillAmount, 1);

        Host.Run(3.2f);
        Assert.Equal(GameController.GameState.GAMEOVER, GameController.gameState);
        Assert.True(Find("GameOverPanel").activeSelf);
        // No PTS were saved, so the run's score alone becomes both PTS and the high score, and the
        // upgrade panel shows at the origin at full scale.
        Assert.True(Game.score >= 100);
        Assert.Equal(Game.score, PlayerPrefs.GetInt(MyConstants.PTS));
        Assert.Equal(Game.score, PlayerPrefs.GetInt(MyConstants.HIGHSCORE));
        Assert.Equal(Vector3.zero, Find("UpgradePanel").transform.localPosition);
        Assert.Equal(Vector3.one, Find("UpgradePanel").transform.localScale);
    }

    [Fact]
    public void WatchingTheRewardedVideoGivesOneMoreLifeOncePerRun()
    {
        Launch((MyConstants.SHOOTING_SPEED, 10f), (MyConstants.SHOOTING_POWER, 10));
        StartRun();
        Until(() => GameController.gameState == GameController.GameState.CONTINUE);
        // Continue counts as a watched video: 1.4 s later the rows are back at y 5, 17 and 29, the
        // shooter is back at (0, -3) and visible, and the panel is scaled away. The state still
        // waits in CONTINUE.
        Click("Continue");
        Host.Run(1.4f);
        var rows = Find("BlockGenerator").transform;
        Assert.Equal(new[] { 5f, 17f, 29f }, Enumerable.Range(0, 3).Select(i => rows.GetChild(i).localPosition.y));
        Assert.Equal(new Vector3(0, -3, 0), Find("Box").transform.position);
        Assert.True(Find("box").activeSelf);
        Assert.Equal(Vector3.zero, Find("OneMoreLife").transform.localScale);
        Assert.Equal(GameController.GameState.CONTINUE, GameController.gameState);

        // A tap resumes the run, and the next death skips CONTINUE and ends the game, as the extra
        // life is given once per run.
        Host.Press(540, 500);
        Host.Step();
        Host.Release();
        Assert.Equal(GameController.GameState.GAME, GameController.gameState);
        Until(() => GameController.gameState != GameController.GameState.GAME);
        Assert.Equal(GameController.GameState.GAMEOVER, GameController.gameState);
        Assert.True(Find("GameOverPanel").activeSelf);
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        Launch();
        StartRun();
        // Pause sets timeScale to 0, opens the panel over PopupBG and logs interstitial 3; a
        // second of host time then leaves Row0 where it was.
        Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PausePanel").activeSelf && Find("PopupBG").activeSelf);
        Assert.Contains("ad: interstitial 3", Host.log);
        float row = Find("Row0").transform.position.y;
        Host.Run(1);
        Assert.Equal(row, Find("Row0").transform.position.y);

        // Resume restores timeScale 1, closes both the panel and PopupBG, and rows move again.
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("PausePanel").activeSelf || Find("PopupBG").activeSelf);
        Host.Run(1);
        Assert.True(Find("Row0").transform.position.y < row);
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        Launch();
        StartRun();
        // Escape during play opens the quit panel, stops time and logs interstitial 4; a second
        // Escape while it is open logs no second interstitial.
        Host.Key(KeyCode.Escape);
        Host.Step();
        Assert.True(Find("QuitPanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("ad: interstitial 4", Host.log);
        Host.Key(KeyCode.Escape);
        Host.Step();
        Assert.Single(Host.log, line => line == "ad: interstitial 4");
        Click("QuitNo");
        Assert.False(Find("QuitPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);

        // Declining a quit asked from the pause menu returns to the paused state: timeScale stays
        // 0 and PopupBG stays up.
        Click("Pause");
        Host.Key(KeyCode.Escape);
        Host.Step();
        Click("QuitNo");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PopupBG").activeSelf);

        // Accepting the quit sets Host.quit through Application.Quit.
        Host.Key(KeyCode.Escape);
        Host.Step();
        Click("QuitYes");
        Assert.True(Host.quit);
    }

    [Fact]
    public void HomeReloadsTheMenuAndRateOpensTheStorePage()
    {
        Launch();
        // Rate logs an open-URL line for a Play Store details page.
        Click("Rate");
        Assert.Contains(Host.log, line => line.StartsWith("open URL: https://play.google.com/store/apps/details?id="));
        StartRun();
        Click("Pause");
        // One step after Home, the state is MENU, time runs at 1 and the world is hidden; after
        // another second a new run can start.
        Click("Home");
        Host.Step();
        Assert.Equal(GameController.GameState.MENU, GameController.gameState);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("World").activeSelf);
        Host.Run(1);
        StartRun();
        Assert.Equal(GameController.GameState.GAME, GameController.gameState);
    }

    [Fact]
    public void RemoveAdsAsksTheStoreWhichAnswersUnpaid()
    {
        Launch();
        // Here the store answers the remove-ads purchase as cancelled, so IS_INAPP stays 0 and the
        // button stays visible.
        Click("RemoveAds");
        Assert.Contains("Purchase Cancelled with SKU::com.example.brickshooter.remove", Host.log);
        Assert.Equal(0, PlayerPrefs.GetInt(MyConstants.IS_INAPP));
        Assert.True(Find("RemoveAds").activeSelf);

        // Calling the success callback directly sets IS_INAPP to 1 and hides the button. After a
        // relaunch, pausing logs no ad line at all.
        Find("Purchases").GetComponent<Purchases>().PurchaseSuccessful("com.example.brickshooter.remove");
        Assert.Equal(1, PlayerPrefs.GetInt(MyConstants.IS_INAPP));
        Assert.False(Find("RemoveAds").activeSelf);
        Host.log.Clear();
        Launch();
        StartRun();
        Click("Pause");
        Assert.DoesNotContain(Host.log, line => line.StartsWith("ad:"));
        Assert.False(Find("RemoveAds").activeSelf);
    }

    [Fact]
    public void AdsShowUntilRemovedExceptTheRewardedVideo()
    {
        Launch();
        var ads = AdsController.Instance;
        Host.log.Clear();
        // Runs the six ad calls with ads kept and then with ads removed. The first pass logs all
        // six, and the second logs only the rewarded video, which removal leaves in place.
        foreach (bool removed in new[] { false, true })
        {
            MyUtils.SetBool(MyConstants.IS_INAPP, removed);
            ads.SHOW_MAIN_MENU_AD();
            ads.SHOW_SELECTION_AD();
            ads.SHOW_ON_PAUSE_AD();
            ads.SHOW_GAME_EXIT_AD();
            ads.HIDE_ADMOB_BANNER();
            ads.SHOW_REWARDED_VIDEO_AD();
        }
        Assert.Equal(new[] { "ad: banner 0", "ad: interstitial 2", "ad: interstitial 3", "ad: interstitial 4", "ad: banner hidden",
            "ad: rewarded video 1", "ad: rewarded video 1" }, Host.log.Where(line => line.StartsWith("ad:")));
        // The rewarded video is still reported as available after removal.
        Assert.True(ads.IS_REWARDED_VIDEO_AVAILABLE());
    }

    [Fact]
    public void ObjectsFitTheScreenAndRefitOnR()
    {
        Launch();
        StartRun();
        // At the default 1080 x 1920 the view's half-height is 5 and its half-width is 5 × 1080 /
        // 1920 = 2.8125. The box scale 1.125 equals 2.8125 / 2.5, and the background scale 1.25
        // equals 2.8125 / 2.25.
        Assert.Equal(new Vector3(-2.8125f, 5, 0), Find("TopLeft").transform.position);
        Assert.Equal(new Vector3(2.8125f, 0, 0), Find("CenterRight").transform.position);
        Assert.Equal(1.125f, Find("box").transform.localScale.x, 4);
        Assert.Equal(1.25f, Find("Background1").transform.localScale.x, 4);
        // The UI camera covers the top half of the viewport with orthographic size 2.5.
        var viewport = Find("UICamera").GetComponent<Camera>();
        Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), viewport.rect);
        Assert.Equal(2.5f, viewport.orthographicSize);

        // Turning the screen landscape and pressing R refits the view: the half-width becomes 5 ×
        // 1920 / 1080 ≈ 8.889, and the background scales to 8.889 / 2.25.
        Screen.width = 1920;
        Screen.height = 1080;
        Host.Key(KeyCode.R);
        Host.Step();
        Assert.Equal(-8.889f, Find("TopLeft").transform.position.x, 3);
        Assert.Equal(8.889f / 2.25f, Find("Background1").transform.localScale.x, 3);
    }
}
