/*
 * Keeps one persistent sound player alive across scene loads and exposes a method per effect.
 * Callers reach it through the static _SC. Every Play method reads the SOUND_ON preference at call
 * time, so toggling it takes effect on the next sound without touching the AudioSources.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
    public static SoundController _SC;

    public AudioSource _buttonTap;
    public AudioSource _paddleCollision;
    public AudioSource _laserShoot;
    public AudioSource _powerUp;
    public AudioSource _quit;
    public AudioSource _levelSelect;
    public AudioSource _reward;
    public AudioSource _selectBallSkin;

    void Awake()
    {
        // The first instance to wake claims _SC and survives scene loads. Any later copy, for
        // example one placed in a reloaded scene, destroys its whole GameObject at once, so its
        // AudioSources never play.
        if (_SC == null)
        {
            DontDestroyOnLoad(this);
            SoundController._SC = this;
        }
        else if (_SC != this)
        {
            DestroyImmediate(this.gameObject);
        }
    }


    public void PlayButtonTap()
    {
        // The preference is read on each call rather than cached, so a change made from the splash
        // toggle applies immediately.
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _buttonTap.Play();
        }
    }

    public void PlayPaddleCollision()
    {
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _paddleCollision.Play();
        }
    }

    public void PlayQuit()
    {
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _quit.Play();
        }
    }

    public void PlayLaserShoot()
    {
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _laserShoot.Play();
        }
    }

    public void PlayPowerUp()
    {
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _powerUp.Play();
        }
    }

    public void PlayLevelSelect()
    {
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _levelSelect.Play();
        }
    }

    public void PlayRewardSound()
    {
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _reward.Play();
        }
    }

    public void PlayBallSkinSelect()
    {
        if (MyUtils.GetBool(MyConstants.SOUND_ON))
        {
            _selectBallSkin.Play();
        }
    }
}
