/*
 * Runs the settings screen with music and sound toggle buttons. `Init` builds and wires the
 * buttons on first use, and on later calls only refreshes their images. Each toggle flips the flag
 * on `SoundController`, writes the new state as 0 or 1 into the player data and saves it through
 * `RecordPlayerData`. It then swaps the button's on and off images.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : UIBase
{
    private Transform musicBut;
    private Transform soundBut;

    new private Animation animation;

    private void Awake()
    {
        animation = transform.GetComponent<Animation>();
    }
    private void Create()
    {
        // The sound button below shares the child name musicbut but sits under soundbg.
        musicBut = transform.Find("bg/music/musicbg/musicbut");
        musicBut.GetComponent<Button>().onClick.AddListener(() => MusicCallBack(musicBut));
        UpdateMusic(musicBut);

        soundBut = transform.Find("bg/music/soundbg/musicbut");
        soundBut.GetComponent<Button>().onClick.AddListener(() => SoundCallBack(soundBut));
        UpdateSound(soundBut);
    }
    public override void Init(int type = 1)
    {
        base.Init();

        if(animation != null)
        {
            animation.Play("ui_init");
        }

        // The buttons are cached after the first `Create`, so listeners are added only once
        // however often `Init` runs.
        if(musicBut == null || soundBut == null)
        {
            Create();
        }
        else
        {
            UpdateMusic(musicBut);
            UpdateSound(soundBut);
        }
    }
    private void MusicCallBack(Transform trans)
    {
        SoundController.controller.ButSoundPlay();
        bool isMusic = SoundController.controller._IsMusic;
        SoundController.controller._IsMusic = !isMusic;
        // The player field stores the new state: music that was on becomes 0, music that was off
        // becomes 1.
        if (isMusic)
        {
            PlayerInfo.Info.GetPlayer().isMusic = 0;
        }else
        {
            PlayerInfo.Info.GetPlayer().isMusic = 1;
        }
        PlayerInfo.Info.RecordPlayerData();

        UpdateMusic(trans);

    }
    private void UpdateMusic(Transform trans)
    {
        // While music is enabled, the "off" image is shown and "on" is hidden, and the reverse
        // when disabled.
        if (SoundController.controller._IsMusic)
        {
            trans.Find("on").GetComponent<Image>().enabled = false;
            trans.Find("off").GetComponent<Image>().enabled = true;
        }else
        {
            trans.Find("on").GetComponent<Image>().enabled = true;
            trans.Find("off").GetComponent<Image>().enabled = false;
        }
    }
    private void SoundCallBack(Transform trans)
    {
        SoundController.controller.ButSoundPlay();
        // Same pattern as `MusicCallBack`: flip the controller flag, store the new state as 0 or
        // 1, save, then redraw.
        bool isSound = SoundController.controller._IsSound; 
        SoundController.controller._IsSound = !isSound;
        if (isSound)
        {
            PlayerInfo.Info.GetPlayer().isSound = 0;
        }else
        {
            PlayerInfo.Info.GetPlayer().isSound = 1;
        }
        PlayerInfo.Info.RecordPlayerData();

        UpdateSound(trans);
    }
    private void UpdateSound(Transform trans)
    {
        // Uses the same image logic as `UpdateMusic`, driven by the sound flag.
        if (SoundController.controller._IsSound)
        {
            trans.Find("on").GetComponent<Image>().enabled = false;
            trans.Find("off").GetComponent<Image>().enabled = true;
        }
        else
        {
            trans.Find("on").GetComponent<Image>().enabled = true;
            trans.Find("off").GetComponent<Image>().enabled = false;
        }
    }

}
