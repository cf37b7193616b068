/*
 * Runs the new-player setup screen where a name and an avatar icon are chosen. `Init` first
 * requests a comma-separated name list, then builds the screen. The dice button picks a random
 * name from that list, or a fixed fallback name when no list has been stored. Clicking an icon
 * moves the selection marker onto it and records its id. The confirm button saves the name and
 * icon to `PlayerInfo` and opens the main UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class UIName : UIBase
{
    /// <summary>
    /// Selected icon id; it stays 0 if the player never clicks an icon.
    /// </summary>
    private int iconId;
    private Text NameText;
    private string[] choiceName;
    private Transform yesImage;

    public override void Init(int type = 1)
    {
        base.Init();

        ReadName();

        Create();

    }
    private void ReadName()
    {
        StreamFile.ReadRankName(this,
        (str)=>
        {
            // On a null result `choiceName` stays null, which `DiceCallBack` treats as "use the
            // fallback name".
            if (str != null)
            {
                choiceName = str.Split(',');
            }
        });              
    }

    private void Create()
    {
        NameText = transform.Find("bg/namebg/name").GetComponent<Text>();

        // Called once directly so the name field is filled before any click; this also plays the
        // button sound.
        DiceCallBack();
        Transform dice = transform.Find("bg/dice");
        dice.GetComponent<Button>().onClick.AddListener(DiceCallBack);

        Transform iconbg = transform.Find("bg/iconbg");
        for(int i = 0; i < iconbg.childCount; i++)
        {
            // The last child of iconbg is the selection marker, not a selectable icon, so it gets
            // no sprite or listener.
            if(i == iconbg.childCount-1)     //选中图标显示
            {
                yesImage = iconbg.GetChild(i);
            }
            else
            {
                // Copied to a local so each lambda captures its own value instead of the shared
                // loop variable.
                int index = i;
                Transform icon = iconbg.GetChild(i);
                Sprite sp = Resources.Load<Sprite>("Textures/UI/Common/icon" + index);
                icon.GetComponent<Image>().sprite = sp;
                icon.GetComponent<Button>().onClick.AddListener(() => IconCallBack(icon, index));
            }
        }

        Transform sure = transform.Find("bg/sure");
        sure.GetComponent<Button>().onClick.AddListener(SureCallBack);
    }
    private void DiceCallBack()
    {
        SoundController.controller.ButSoundPlay();
        if(choiceName == null)
        {
            NameText.text = "陈小";
        }
        else
        {            
            // Unity's integer `Random.Range` excludes the upper bound, so any element of the list
            // can be picked.
            int index = UnityEngine.Random.Range(0, choiceName.Length);
            NameText.text = choiceName[index];
        }
    }
    private void IconCallBack(Transform icon,int id)
    {
        SoundController.controller.ButSoundPlay();
        Debug.Log("id=======" + id);
        iconId = id;
        // The marker is moved onto the clicked icon; both are children of iconbg, so their local
        // positions share one space.
        yesImage.localPosition = icon.localPosition;
    }
    private void SureCallBack()
    {
        SoundController.controller.ButSoundPlay();
        // Saves whatever is currently in the name field, including the fallback name.
        PlayerInfo.Info.PlayerNameAndIcon(NameText.text,iconId);

        UICanvasSpawner.spawn.CreateUIobj("MainUI");
    }

}
