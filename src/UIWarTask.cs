/*
 * Fills the in-fight task panel at start with the player's Om tasks that are not marked finished.
 * The panel is hidden when the feature is off or no task is listed. Each listed task takes the
 * next "level/itemN" slot in order and shows its icon, title, detail, progress and rewards, up to
 * the number of children the reward row has.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIWarTask : MonoBehaviour
{
  
    void Start()
    {


        // isOpenTaskOm 0 hides the panel by moving it off-screen.
        if (PlayerInfo.Info.GetPlayer().isOpenTaskOm == 0)
        {
            transform.localPosition = new Vector3(-10000, -10000, 0);
            return;
        }



        List<PlayerTaskOm> list = PlayerInfo.Info.GetPlayerTaskOmId();
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            PlayerTaskOm ptom = list[i];
            // Tasks with isFinish 1 are skipped and use no slot.
            if (ptom.isFinish == 1)
            {
                continue;
            }
            TaskOm tom = TaskManager.getInstance().GetTaskOmById(ptom.id);
           
          
            // Slots are filled from item0 upward, so the panel needs as many item children as
            // there can be listed tasks.
            Transform item = transform.Find("level/item" + count);
            item.gameObject.SetActive(true);
            Transform icon = item.Find("icon");
            Sprite iconSprite = Resources.Load<Sprite>("Textures/UI/Common/icon" + tom.TaskIconName);
            icon.GetComponent<Image>().sprite = iconSprite;
            Transform finish = item.Find("finish");
            Transform title = finish.Find("title");
            title.GetComponent<Text>().text = tom.TaskTitle;
            Transform detail = finish.Find("detail");
            detail.GetComponent<Text>().text = tom.TaskDetail;
  
            Transform num = finish.Find("num");
            num.GetComponent<Text>().text = "0/1";
            // TaskIsAdd 1 tasks show counted progress, such as 3/10; others show 0/1.
            if (tom.TaskIsAdd == 1)
            {
                num.GetComponent<Text>().text = ptom.num + "/" + tom.TaskCondition;
            }
            Transform reward = finish.Find("reward");
          
            // TaskReward holds "propId,count" pairs split by ';'; spare reward icons are hidden.
            string[] rewardStr = tom.TaskReward.Split(';');
            for (int j = 0; j < reward.childCount; j++)
            {
                Transform rewardIcon = reward.GetChild(j);
                if (j < rewardStr.Length)
                {
                    rewardIcon.gameObject.SetActive(true);
                    string[] str = rewardStr[j].Split(',');
                    Prop prop = PropManager.getInstance().GetPropById(int.Parse(str[0]));
                    Sprite rewardSprite = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);
                    rewardIcon.GetComponent<Image>().sprite = rewardSprite;
                    rewardIcon.Find("value").GetComponent<Text>().text = str[1];
                }
                else
                {
                    rewardIcon.gameObject.SetActive(false);
                }
            }
         
            // Any state other than 3 is shown as complete and overwrites the progress set above,
            // so 3/10 becomes 10/10.
            if (ptom.isFinish != 3)
            {
                num.GetComponent<Text>().text = "1/1";
                if (tom.TaskIsAdd == 1)
                {
                    num.GetComponent<Text>().text = tom.TaskCondition + "/" + tom.TaskCondition;
                }
            }
            count++;
        }
        if (count == 0)
        {
            transform.localPosition = new Vector3(-10000, -10000, 0);
        }


    }
}
