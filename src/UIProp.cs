/*
 * Runs the prop list screen and its auto-hiding scrollbar handle. `Awake` sizes the `ScrollRectEx`
 * to the player's prop list count and hooks the scroll change event. Each scroll movement shows
 * the handle and restarts a one-second timer that hides it again. `Title` lets list items show a
 * prop description in the header.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIProp : UIBase
{
    private ScrollRectEx ex;
    private Text title;

    new private Animation animation;

    private GameObject Handle;
    private Coroutine handleDelay;

    private void Awake()
    {
        ex = transform.Find("Mid/ScrollView").GetComponent<ScrollRectEx>();
        // The row count is read only once in `Awake`, so it reflects the list size at creation.
        ex.MaxCount = PlayerInfo.Info.GetPlayerPropList().Count;

        title = transform.Find("Top/titlebg/title").GetComponent<Text>();

        if (transform.GetComponent<Animation>())
        {
            animation = transform.GetComponent<Animation>();
        }

        // Clearing first keeps `OnValueChange` from being registered more than once on the scroll
        // view.
        transform.Find("Mid/ScrollView").GetComponent<ScrollRect>().onValueChanged.RemoveAllListeners();
        transform.Find("Mid/ScrollView").GetComponent<ScrollRect>().onValueChanged.AddListener(OnValueChange);

        Handle = transform.Find("Mid/ScrollView/Scrollbar Vertical/Sliding Area/Handle").gameObject;
    }

    public override void Init(int type = 1)
    {
        base.Init();

        if(animation != null)
        {
            animation.Play("ui_init");
        }

        Handle.SetActive(false);
    }

    public void OnValueChange(Vector2 pos)
    {
        Handle.SetActive(true);
        // Stopping the previous timer means the handle hides one second after the last scroll
        // movement, not the first.
        if (handleDelay != null)
        {
            StopCoroutine(handleDelay);
        }
        handleDelay = StartCoroutine(HandleDisableDelay());
    }
    private IEnumerator HandleDisableDelay()
    {
        yield return new WaitForSeconds(1);
        Handle.SetActive(false);
    }

    public void Title(string desc)
    {
        title.text = desc;
    }
}
