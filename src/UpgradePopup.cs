/*
 * Shows and applies shooting upgrades. SetPopup reads the saved levels and points, looks up each
 * next cost in GameController's levelPTS by the current level, and refreshes the texts on the
 * popup, GameController and SplashPanel. The upgrade methods rely on the costs and points that
 * SetPopup cached. After saving the new values they call SetPopup again, so the cache and texts
 * follow each purchase. The last index of levelPTS counts as the maximum level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePopup : MonoBehaviour
{
    public Text PTS_text;
    public Text speedUpgrade_PTS;
    public Text powerUpgrade_PTS;
    public Text speedUpgradeLevel_txt;
    public Text powerUpgradeLevel_txt;
    /// <summary>
    /// These four fields and availablePTS are filled by SetPopup and read by the upgrade methods,
    /// so SetPopup must run before the first purchase.
    /// </summary>
    private int speed_PTS;
    private int power_PTS;
    private int currentSpeedLevel;
    private int currentPowerLevel;
    private int availablePTS;
    public GameObject maxLevel;

    public static UpgradePopup instance;

    void Awake()
    {
        instance = this;
    }

    public void SetPopup()
    {
        currentSpeedLevel = MyUtils.GetInt(MyConstants.SHOOTING_SPEED_LEVEL);
        currentPowerLevel = MyUtils.GetInt(MyConstants.SHOOTING_POWER_LEVEL);

        // At the last index no cost is looked up and a dash is shown. For example, with four
        // entries the level stops at index 3, shown as "Level 4".
        if (currentSpeedLevel != GameController.instance.levelPTS.Length - 1)
        {
            speed_PTS = GameController.instance.levelPTS[currentSpeedLevel];

            if (speed_PTS >= 1000)
            {
                speedUpgrade_PTS.text = GameController.instance.IntToKValue(speed_PTS) + "K" + " PTS";
            }
            else
            {
                speedUpgrade_PTS.text = speed_PTS.ToString() + " PTS";
            }
            

        }
        else
        {
            speedUpgrade_PTS.text = "-";
        }

        if (currentPowerLevel != GameController.instance.levelPTS.Length - 1)
        {
            power_PTS = GameController.instance.levelPTS[currentPowerLevel];

            if (power_PTS >= 1000)
            {
                powerUpgrade_PTS.text = GameController.instance.IntToKValue(power_PTS) + "K" + " PTS";
            }
            else
            {
                powerUpgrade_PTS.text = power_PTS.ToString() + " PTS";
            }
        }
        else
        {
            powerUpgrade_PTS.text = "-";
        }

        availablePTS = MyUtils.GetInt(MyConstants.PTS);

        if (availablePTS >= 1000)
        {
            PTS_text.text = GameController.instance.IntToKValue(availablePTS) + "K" + " PTS";
        }
        else
        {
            PTS_text.text = availablePTS + " PTS";
        }

        // Levels are stored from 0 but shown from 1.
        speedUpgradeLevel_txt.text = "Level " + (currentSpeedLevel + 1);
        powerUpgradeLevel_txt.text = "Level " + (currentPowerLevel + 1);

        // Other screens show the same saved values, so they are refreshed here as well.
        GameController.instance.SetValues();
        SplashPanel.instance.SetValues();
    }

    public void UpgradeSpeed()
    {
        if (currentSpeedLevel == GameController.instance.levelPTS.Length - 1)
        {
            StartCoroutine(ShowMaxLevelText());
            SoundController._SC.PlayButtonTap();
        }
        else
        {
            // When the player has too few points, nothing happens and no sound plays.
            if (speed_PTS <= availablePTS)
            {
                SoundController._SC.PlayRewardSound();
                float previousSpeed = MyUtils.GetFloat(MyConstants.SHOOTING_SPEED);
                // Below the stored level 2, each purchase shortens the shoot rate by 0.02 in both
                // the saved value and GameController. Buying at level 2 only sets the max-rate
                // flag.
                if (currentSpeedLevel != 2)
                {
                    MyUtils.SetFloat(MyConstants.BALL_SHOOT_RATE, GameController.instance.ballShootRate - 0.02f);
                    GameController.instance.ballShootRate = GameController.instance.ballShootRate - 0.02f;
                }
                else
                {
                    MyUtils.SetBool(MyConstants.IS_MAX_SHOOT_RATE, true);
                }
                MyUtils.SetFloat(MyConstants.SHOOTING_SPEED, (previousSpeed + 0.5f));
                MyUtils.SetInt(MyConstants.SHOOTING_SPEED_LEVEL, (currentSpeedLevel + 1));
                // For example, 1500 available points and a cost of 1000 leave 500 saved.
                MyUtils.SetInt(MyConstants.PTS, availablePTS - speed_PTS);
                SetPopup();
                GameController.instance.SetValues();
            }
        }
    }

    public void UpgradePower()
    {
        if (currentPowerLevel == GameController.instance.levelPTS.Length - 1)
        {
            SoundController._SC.PlayButtonTap();
            StartCoroutine(ShowMaxLevelText());
        }
        else
        {
            if (power_PTS <= availablePTS)
            {
                SoundController._SC.PlayRewardSound();
                int previousPower = MyUtils.GetInt(MyConstants.SHOOTING_POWER);
                // Each power purchase adds 2 to the saved power and raises the level by one.
                MyUtils.SetInt(MyConstants.SHOOTING_POWER, (previousPower + 2));
                MyUtils.SetInt(MyConstants.SHOOTING_POWER_LEVEL, (currentPowerLevel + 1));
                Debug.Log(GetNewPTSPoints(currentPowerLevel + 1));
                MyUtils.SetInt(MyConstants.PTS, availablePTS - power_PTS);
                SetPopup();
                GameController.instance.SetValues();
            }
        }
    }

    /// <summary>
    /// Returns twice the level, for example 6 for level 3. Its result is only logged.
    /// </summary>
    int GetNewPTSPoints(int levelNo)
    {
        return levelNo * 2;

    }
    IEnumerator ShowMaxLevelText()
    {
        iTween.ScaleTo(maxLevel, iTween.Hash("scale", Vector3.one, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
        // The one-second wait includes the 0.3 second grow, so the text stays at full size for
        // about 0.7 seconds before shrinking back to zero.
        yield return new WaitForSeconds(1f);
        iTween.ScaleTo(maxLevel, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
    }
}
