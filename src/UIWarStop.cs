/*
 * Pause panel with music and sound toggles. Init shows it and pauses the game unless the game is
 * already paused; the back button resumes play and moves the panel off-screen. Each toggle flips
 * the SoundController flag, stores the new state on the player as 1 or 0, saves, and refreshes the
 * button's on and off images.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIWarStop : MonoBehaviour
{
    Transform musicBut,soundBut;
    /// <summary>
    /// Hiding is done by moving the panel to this off-screen position.
    /// </summary>
    Vector3 disPos = new Vector3(-10000, -10000, 0);
    void Start()
    {
        musicBut = transform.Find("bg/music/musicbg/musicbut");
        musicBut.GetComponent<Button>().onClick.AddListener(() => {
            MusicCallBack(musicBut);
        });
        UpdateMusic(musicBut);
        // The sound toggle's button is also named musicbut, under soundbg.
        soundBut = transform.Find("bg/music/soundbg/musicbut");
        soundBut.GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundCallBack(soundBut);
        });
        UpdateSound(soundBut);
       
        Transform goBack = transform.Find("bg/back");
        Button defaultBut = goBack.GetComponent<Button>();
        defaultBut.onClick.RemoveAllListeners();
        defaultBut.onClick.AddListener(BackWar);
    }
    void Update()
    {
    }
    void MusicCallBack(Transform trans)
    {
        SoundController.controller.ButSoundPlay();
        bool music =SoundController.controller._IsMusic;
        SoundController.controller._IsMusic = !music;
        // music holds the old value, so turning music off stores 0 and turning it on stores 1.
        if (music)
        {
            PlayerInfo.Info.GetPlayer().isMusic = 0;
        }
        else
        {
            PlayerInfo.Info.GetPlayer().isMusic = 1;
        }
        PlayerInfo.Info.RecordPlayerData();
        UpdateMusic(trans);
    }
    void SoundCallBack(Transform trans)
    {
        SoundController.controller.ButSoundPlay();
        bool sound = SoundController.controller._IsSound;
        SoundController.controller._IsSound = !sound;
     
        if (sound)
        {
            PlayerInfo.Info.GetPlayer().isSound = 0;
        }
        else
        {
            PlayerInfo.Info.GetPlayer().isSound = 1;
        }
        PlayerInfo.Info.RecordPlayerData();
        UpdateSound(trans);
    }
    void UpdateMusic(Transform trans)
    {
        // The off image shows while music is on, and the on image while it is off; UpdateSound
        // follows the same rule.
        if (SoundController.controller._IsMusic)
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

    void UpdateSound(Transform trans)
    {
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
   public void Init()
    {
        // If the game is already paused, the panel stays where it is and GamePause is not called
        // again.
        if (Timer.timer.gameState != Timer.GameState.PAUSE)
        {
            transform.localPosition = Vector3.zero;
            Timer.timer.GamePause();
        }
    }
    void BackWar()
    {
        Timer.timer.GamePlaying();
        transform.localPosition =disPos;
    }
}
