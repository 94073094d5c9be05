/*
 * Holds the PlayerPrefs key names that the scripts use to save and load progress through MyUtils.
 * WelterenSplash writes defaults for them on first launch, and play, upgrades and purchases update
 * them afterwards.
 */
using UnityEngine;

public class MyConstants : MonoBehaviour
{
    /// <summary>
    /// Read as a bool; a missing key reads as false, so the defaults are written only until this
    /// flag is saved.
    /// </summary>
    public static readonly string IS_LAUNCHED_FOR_FIRSTTIME = "IS_LAUNCHED_FOR_FIRSTTIME";

    public static readonly string HIGHSCORE = "HIGHSCORE";
    public static readonly string PTS = "PTS";          
    public static readonly string SHOOTING_SPEED = "SHOOTING_SPEED";      //upgrade
    public static readonly string SHOOTING_POWER = "SHOOTING_POWER";      //upgrade
    public static readonly string SHOOTING_SPEED_LEVEL = "SHOOTING_SPEED_LEVEL";      //upgrade
    public static readonly string SHOOTING_POWER_LEVEL = "SHOOTING_POWER_LEVEL";      //upgrade
    public static readonly string UPGRADE_SPEED_PTS = "UPGRADE_SPEED_PTS";      //upgrade cost
    public static readonly string UPGRADE_POWER_PTS = " UPGRADE_POWER_PTS";      //upgrade cost
    public static readonly string BALL_SHOOT_RATE = "BALL_SHOOT_RATE";        //upgrade
    public static readonly string MIN_BLOCK_NUMBER = "MIN_BLOCK_NUMBER";
    public static readonly string MAX_BLOCK_NUMBER = "MAX_BLOCK_NUMBER";
    public static readonly string IS_MAX_SHOOT_RATE = "IS_MAX_SHOOT_RATE";

    public static readonly string SOUND_ON = "SOUND_ON";
    /// <summary>
    /// Saved as true after the remove-ads purchase. AdsController then skips every ad except the
    /// rewarded video.
    /// </summary>
    public static readonly string IS_INAPP = "IS_INAPP";
    
}
