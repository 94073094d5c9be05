/*
 * Runs the start screen. Start hides the middle images instantly, then after half a second the
 * enable coroutine fills in the stats, slides Top and Bottom to their local origin, fades the
 * images in and sets canStart. StartGame is ignored until that flag is set. DisableSplashAnimation
 * reverses the slide and fade, then shows the pause button and deactivates the panel. The static
 * instance is assigned in Start, so other classes calling SetValues through it need Start to have
 * run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashPanel : MonoBehaviour {

    public Text shootingSpeed;
    public Text shootingPower;
    public Text highScore_txt;
    public GameObject Top;
    public GameObject Bottom;
    public GameObject Middle;
    public Image soundImg;
    public Sprite sound_on;
    public Sprite sound_off;
    /// <summary>
    /// Stays false until the entry animation has run for 0.3 seconds, so taps during the intro do
    /// nothing.
    /// </summary>
    private bool canStart;
    public static SplashPanel instance;
    public GameObject PauseButton;

    void Start()
    {
        instance = this;

        for (int i = 0; i < Middle.transform.childCount; i++)
        {
            // A zero duration makes the images transparent at once, ready for the fade-in.
            Middle.transform.GetChild(i).GetComponent<Image>().CrossFadeAlpha(0, 0,true);
        }
        // Invoke looks the method up by name, so renaming EnableSplashAnimation means changing
        // this string too.
        Invoke("EnableSplashAnimation", 0.5f);
    }

    void OnEnable()
    {
        if(MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            soundImg.sprite = sound_on;
        }
        else
        {
            soundImg.sprite = sound_off;
        }
    }

    public void SetValues()
    {
        shootingSpeed.text = MyUtils.GetFloat(MyConstants.SHOOTING_SPEED).ToString();
        shootingPower.text = MyUtils.GetInt(MyConstants.SHOOTING_POWER).ToString();
        double highScore = MyUtils.GetInt(MyConstants.HIGHSCORE);
        // For example, a high score of 2500 is sent to GameController's IntToKValue and shown with
        // a " K" suffix, while 999 is shown as is.
        if (highScore >= 1000)
        {
            highScore_txt.text = GameController.instance.IntToKValue(highScore).ToString() + " K";
        }
        else
        {
            highScore_txt.text = highScore.ToString();
        }
    }

    public void EnableSplashAnimation()
    {
        StartCoroutine(EnableSplashAnimation_E());
    }

    public IEnumerator EnableSplashAnimation_E()
    {
        SetValues();
        // Top and Bottom slide to their local origin over 0.3 seconds, overshooting slightly
        // because of easeOutBack.
        iTween.MoveTo(Top, iTween.Hash("position", Vector3.zero, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
        iTween.MoveTo(Bottom, iTween.Hash("position", Vector3.zero, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));

        for (int i = 0; i < Middle.transform.childCount; i++)
        {
            Middle.transform.GetChild(i).GetComponent<Image>().CrossFadeAlpha(1, 0.3f,true);
        }
        // The wait matches the tween and fade time, so the flag is set only once the panel has
        // settled.
        yield return new WaitForSeconds(0.3f);
        canStart = true;
    }

    public void DisableSplashAnimation()
    {
        StartCoroutine(DisableSplashPanel_E());
    }

    IEnumerator DisableSplashPanel_E()
    {
        // Top leaves upward and Bottom downward by 500 local units, mirroring the entry slide.
        iTween.MoveTo(Top, iTween.Hash("position", new Vector3(0, 500, 0), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
        iTween.MoveTo(Bottom, iTween.Hash("position", new Vector3(0, -500, 0), "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInBack));

        for (int i = 0; i < Middle.transform.childCount; i++)
        {
            Middle.transform.GetChild(i).GetComponent<Image>().CrossFadeAlpha(0, 0.3f, true);
        }
        yield return new WaitForSeconds(0.3f);
        // The pause button appears only after the exit animation has finished, and the panel then
        // turns itself off.
        PauseButton.SetActive(true);
        gameObject.SetActive(false);
    }

    public void StartGame()
    {
        if(canStart)
        {
            // A tap on the splash while the upgrade popup is open closes the popup instead of
            // starting the game.
            if(!GameController.instance.isUpgradeOpen)
            {
                GameController.instance.StartGame();
            }
            else
            {
                GameController.instance.CloseUpgradePopupOnSplash();
            }
        }      
    }

    public void SoundSettings()
    {
        // The tap plays before the flag changes, so switching sound off is still heard.
        SoundController._SC.PlayButtonTap();
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            soundImg.sprite = sound_off;
            MyUtils.SetBool(MyConstants.SOUND_ON, false);
        }
        else
        {
            SoundController._SC.PlayButtonTap();
            soundImg.sprite = sound_on;
            MyUtils.SetBool(MyConstants.SOUND_ON, true);

        }
    }
}
