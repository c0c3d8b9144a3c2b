/*
 * Settings panel that toggles sound and music, each stored in PlayerPrefs as 0 or 1, where a
 * missing key counts as on. It redraws the two icons from those values on enable and after every
 * toggle. Each toggle writes its pref, plays a click and then refreshes the icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSetting : MonoBehaviour
{
    public Image ImgSound;
    public Image ImgMusic;

    public Sprite SoundOn;
    public Sprite SoundOff;
    public Sprite MusicOn;
    public Sprite MusicOff;

    private void OnEnable()
    {
        LoadSoundAndMusic();
    }

    public void ShowPopupPause()
    {
        // Freezes scaled time right after spawning the pause canvas loaded from Resources.
        Instantiate(Resources.Load("Prefabs/CanvasPause") as GameObject);
        Time.timeScale = 0;
    }

    public void LoadSoundAndMusic()
    {
        // Any value other than 0 shows the on sprite, including the default 1 for a key never
        // saved.
        var sound = PlayerPrefs.GetInt("Sound", 1);
        var music = PlayerPrefs.GetInt("Music", 1);
        if (sound == 0)
            ImgSound.sprite = SoundOff;
        else
            ImgSound.sprite = SoundOn;
        if (music == 0)
        {
            ImgMusic.sprite = MusicOff;
        }
        else
        {
            ImgMusic.sprite = MusicOn;
        }
    }

    public void BtnSoundOnClick()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 0)
            PlayerPrefs.SetInt("Sound", 1);
        else
            PlayerPrefs.SetInt("Sound", 0);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        LoadSoundAndMusic();
    }

    public void BtnMusicOnClick()
    {
        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
            // Music volume is applied here directly, while the sound toggle only writes its pref.
            SoundController.Ins.Backgound.volume = 1;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            SoundController.Ins.Backgound.volume = 0;
        }

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        LoadSoundAndMusic();
    }


    public void BtnExitOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        Destroy(gameObject);
    }
}
