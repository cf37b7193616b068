/*
 * Shows a reward popup: it plays a sound, displays a logo and fills one reward slot group per
 * dictionary entry. It also grants each reward to the player at display time. A looping glow
 * animation runs while the popup is open. Clicking the background plays a second sound, runs a
 * one-shot effect animation, then calls the optional callback and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class UIRewardBox : MonoBehaviour
{
    private Sprite[] effects;
    private AudioSource sound;
    private Sprite[] rewardEffects;
    private void Awake()
    {
        // `LoadAll` returns every sprite under each path as a frame sequence for the two
        // animations.
        effects = Resources.LoadAll<Sprite>("Textures/UI/RewardBoxUI/effect");
        rewardEffects = Resources.LoadAll<Sprite>("Textures/UI/RewardBoxUI/rewardEffect");
        sound = transform.GetComponent<AudioSource>();
    }
    public void Init(int logoId, Dictionary<int, int> propDic, UnityAction func = null)
    {
        if (SoundController.controller._IsSound)
        {
            AudioClip clip = SoundController.controller.GetAudioClip("reward");
            sound.clip = clip;
            sound.Play();
        }

        Image rewardEffect = transform.Find("bg/rewardeffect").GetComponent<Image>();

        Transform trans = transform.Find("bg");
        trans.GetComponent<Button>().onClick.AddListener(() => Close(rewardEffect, func));

        Image logo = trans.Find("logo").GetComponent<Image>();
        Sprite sp = Resources.Load<Sprite>("Textures/UI/RewardBoxUI/" + logoId);
        logo.sprite = sp;

        // The slot group is chosen by reward count, e.g. two entries use "reward/item2". Its
        // children are filled in dictionary enumeration order, so the group needs at least that
        // many children.
        Transform reward = trans.Find("reward/item" + propDic.Count);
        reward.gameObject.SetActive(true);

        int i = 0;
        foreach (KeyValuePair<int, int> item in propDic)
        {
            int id = item.Key;
            int value = item.Value;

            Prop prop = PropManager.getInstance().GetPropById(id);

            Transform rewardChild = reward.GetChild(i);
            Sprite backSp = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);
            rewardChild.GetComponent<Image>().sprite = backSp;
            rewardChild.Find("value").GetComponent<Text>().text = value.ToString();

            // Rewards are added to the player here, when the popup opens, not when it is closed.
            PlayerInfo.Info.AddPlayerProp(id, value);
            i++;
        }

        Image effect = trans.Find("effect").GetComponent<Image>();
        StartCoroutine(ChangeEffectImage(effect));
    }
    /// <summary>
    /// Cycles the glow frames every 0.2 s, wrapping to the first frame, until the popup is
    /// destroyed.
    /// </summary>
    private IEnumerator ChangeEffectImage(Image effect)
    {
        int i = 0;
        effect.sprite = effects[i];

        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            i++;
            if (i >= effects.Length)
            {
                i = 0;
            }

            effect.sprite = effects[i];
        }
    }
    /// <summary>
    /// Plays each closing frame for 0.05 s, so 10 frames take about half a second. After the last
    /// frame it runs the callback before destroying the popup.
    /// </summary>
    private IEnumerator ChangeRewardEffect(Image effect,UnityAction func)
    {
        effect.enabled = true;

        int i = 0;
        effect.sprite = rewardEffects[i];

        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            i++;
            if (i >= rewardEffects.Length)
            {
                if (func != null)
                {
                    func();
                }

                Destroy(this.transform.gameObject);
                break;
            }

            effect.sprite = rewardEffects[i];
        }
    }
    private void Close(Image effect, UnityAction func)
    {
        if (SoundController.controller._IsSound)
        {
            AudioClip clip = SoundController.controller.GetAudioClip("getreward");
            sound.clip = clip;
            sound.Play();
        }

        // The popup is destroyed at the end of this coroutine, not immediately.
        StartCoroutine(ChangeRewardEffect(effect, func));
    }

}
