/*
 * Keeps one persistent player for one-shot effects on a growing pool of AudioSources, with music
 * on the single Backgound source. Awake keeps the first instance across scene loads and destroys
 * later copies. Both play methods read the PlayerPrefs flags Sound and Music (default 1) on every
 * call. When a flag is off they still play the clip, but at volume 0. The clip fields are set in
 * the Inspector and passed in by callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour
{

    public static SoundController Ins;

    /// <summary>
    /// PlaySound appends each source it adds, so this list only grows.
    /// </summary>
    public List<AudioSource> Sources;
    public AudioSource Backgound;


    public AudioClip G1;
    public AudioClip G2;
    public AudioClip G3;
    public AudioClip G4;
    public AudioClip G5;
    public AudioClip G6;
    public AudioClip boom;

    public AudioClip icbull;
    public AudioClip icpow;
    public AudioClip ichp;
    public AudioClip icmaterial;
    public AudioClip iccoin;
    public AudioClip icgem;
    public AudioClip icmapw;
    public AudioClip icsoul;
    public AudioClip box3;
    public AudioClip exbox;
    public AudioClip checkpoint;
    public AudioClip enegate;
    public AudioClip seller;
    public AudioClip plstun;
    public AudioClip pldie;
    public AudioClip e1shoot;
    public AudioClip e1die;
    public AudioClip e2shoot;
    public AudioClip e2die;
    public AudioClip e3shoot;
    public AudioClip e3die;
    public AudioClip e4shoot;
    public AudioClip e4die;
    public AudioClip e5shoot;
    public AudioClip e5die;
    public AudioClip e6die;
    public AudioClip e7die;
    public AudioClip e8shoot;
    public AudioClip e8die;

    public AudioClip MB1_atk1;
    public AudioClip MB1_atk3;
    public AudioClip MB1_die;
    public AudioClip Mb1_ground;
    public AudioClip MB1_move1;
    public AudioClip MB1_move2;
    public AudioClip MB1_metal1;
    public AudioClip MB1_jump;
    public AudioClip MB1_metal2;
    public AudioClip MB1_atk2;

    public AudioClip MB2_drop;
    public AudioClip MB2_move;
    public AudioClip MB2_os;
    public AudioClip MB2_rocket;
    public AudioClip MB2_vetinh;
    public AudioClip MB2_die;

    public AudioClip b1footstep;
    public AudioClip b1skill1;
    public AudioClip b1skill2;
    public AudioClip b1skill3;
    public AudioClip b1die;

    public AudioClip uiclickui;
    public AudioClip uiclickuisp;
    public AudioClip uiclicksence;
    public AudioClip uibuy;
    public AudioClip uitransition1;
    public AudioClip uitransition2;
    public AudioClip uisucess;
    public AudioClip uiupgrade;
    public AudioClip uimaterial;
    public AudioClip uimapw;
    public AudioClip uiweapon;
    public AudioClip uiwin;
    public AudioClip uilose;
    public AudioClip uienter;
    public AudioClip claim;
    public AudioClip mine;
    public AudioClip drop;
    public AudioClip drum;
    public AudioClip hammer;

    public AudioClip rb1;
    public AudioClip rb2;
    public AudioClip rb3;
    public AudioClip w1;
    public AudioClip w2;
    public AudioClip wrench;
    public AudioClip laze;



    public AudioClip IntroBg;




    public AudioClip Explosion;
    public AudioClip Edrop;
    public AudioClip E2dro;
    public AudioClip Pldrop;
    public AudioClip Bossapear;

    public List<AudioClip> LstSoundWeapon;

    public List<AudioClip> Bg;
    void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(this);
        }
        else if (Ins != this)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// The given volume is used only while Sound is on; callers that pass none play at full volume.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume = 1)
    {

        foreach (AudioSource source in Sources)
        {
            // Sources still playing keep their volume; the first idle source takes the volume and
            // the clip, and the method returns.
            if (source.isPlaying) continue;
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                source.volume = volume;
            }
            else
            {
                source.volume = 0;
            }
            
            if (!source.isPlaying)
            {
                source.clip = clip;
                source.Play();
                return;
            }
        }
        // This is reached only when every pooled source is busy.
        AudioSource newsource = gameObject.AddComponent<AudioSource>();

        newsource.clip = clip;
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            newsource.volume = volume;
        }
        else
        {
            newsource.volume = 0;
        }

        newsource.Play();
        newsource.loop = false;
        Sources.Add(newsource);
    }

    /// <summary>
    /// Loop defaults to true, so a background track repeats until it is paused or replaced.
    /// </summary>
    public void PlayMusic(AudioClip clip, float volume = 1, bool loop = true)
    {
        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {
            Backgound.volume = volume;
        }
        else
        {
            Backgound.volume = 0;
        }
        Backgound.clip = clip;
        Backgound.loop = loop;
        Backgound.Play();
    }

    public void StopBgMusic()
    {
        // This pauses rather than stops. PlayMusic later assigns a clip and calls Play again.
        Backgound.Pause();
    }
}
