/*
 * On the first launch, seeds the saved progress with starting values, then loads the Main scene
 * two seconds after Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WelterenSplash : MonoBehaviour
{
    private void Awake()
    {
        SetConstants();
        // Invoke runs on scaled time.
        Invoke(nameof(ChangeScene), 2f);
    }

    void SetConstants()
    {
        // A missing key reads as false, so this block runs only until the flag is saved.
        if (!MyUtils.GetBool(MyConstants.IS_LAUNCHED_FOR_FIRSTTIME))
        {
            MyUtils.SetBool(MyConstants.IS_LAUNCHED_FOR_FIRSTTIME, true);

            MyUtils.SetInt(MyConstants.HIGHSCORE, 0);
            MyUtils.SetInt(MyConstants.PTS, 0);
            // These starting values give GameController a block range of 1 to 10: speed 1 × power
            // 1 gives a base of 1.
            MyUtils.SetFloat(MyConstants.BALL_SHOOT_RATE, 0.2f);
            MyUtils.SetFloat(MyConstants.SHOOTING_SPEED, 1f);
            MyUtils.SetInt(MyConstants.SHOOTING_POWER, 1);
            MyUtils.SetInt(MyConstants.MAX_BLOCK_NUMBER, 10);
            MyUtils.SetInt(MyConstants.MIN_BLOCK_NUMBER, 1);


            MyUtils.SetInt(MyConstants.SHOOTING_POWER_LEVEL, 0);
            MyUtils.SetInt(MyConstants.SHOOTING_SPEED_LEVEL, 0);
            MyUtils.SetInt(MyConstants.UPGRADE_SPEED_PTS, 50);
            MyUtils.SetInt(MyConstants.UPGRADE_POWER_PTS, 50);


            MyUtils.SetBool(MyConstants.SOUND_ON, true);
        }
    }

    void ChangeScene()
    {
        SceneManager.LoadScene("Main");
    }
}
