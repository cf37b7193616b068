/*
 * Shows the current stage from the player's `playerPoint`: its name, description and boss picture.
 * It also draws a horizontally draggable map strip with stage markers. `Awake` caches the child
 * widgets. `Init` fills them, highlights the current stage, centres the strip on it and sets each
 * stage's wheel sprite by whether it is passed, current or ahead. `MapOnDrag` moves the strip by
 * the pointer delta, using the same clamp bounds as `Init`.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMap : UIBase
{
    private Image lv;
    private Text lvText;
    private Text lvTextValue;
    private Text desc;
    private Image shoper;
    private Text bossname;
    private Text title;

    private Transform map;
    new private Animation animation;
    /// <summary>
    /// Horizontal bounds for the map strip, in local units, applied after every move.
    /// </summary>
    private float mapleft = -146;
    private float mapright = 146;
    /// <summary>
    /// Width of one stage slot on the strip, used to centre the current stage.
    /// </summary>
    private float mapchild = 169;

    private void Awake()
    {
        lv = transform.Find("Top/databg/lv").GetComponent<Image>();
        lvText = transform.Find("Top/databg/lvText").GetComponent<Text>();
        lvTextValue = transform.Find("Top/databg/lvText/value").GetComponent<Text>();
        desc = transform.Find("Top/databg/desc").GetComponent<Text>();

        shoper = transform.Find("Top/shoper").GetComponent<Image>();
        bossname = transform.Find("Top/shoper/bossname").GetComponent<Text>();
        title = transform.Find("Top/titlebg/title").GetComponent<Text>();

        map = transform.Find("Mid/map");

        animation = transform.GetComponent<Animation>();
    }
    public override void Init(int type = 1)
    {
        base.Init();

        if(animation != null)
        {
            animation.Play("ui_init");
        }

        // Stage ids are one-based and double as suffixes for the sprite names lv and boss_.
        int level = PlayerInfo.Info.GetPlayer().playerPoint;
        Point point = PointManager.getInstance().GetPointById(level);
        Sprite sp = Resources.Load<Sprite>("Textures/UI/MapUI/lv" + level);
        lv.sprite = sp;
        lvText.text = level + "." + point.PointName;
        lvTextValue.text = level + "." + point.PointName;
        desc.text = point.PointDesc;
        bossname.text = point.PointBossName;
        title.text = point.PointBossDesc;
        sp = Resources.Load<Sprite>("Textures/UI/Point/boss_" + level);
        shoper.sprite = sp;
        // Resizes the boss image to its sprite's own pixel size, since boss pictures differ in
        // size.
        shoper.SetNativeSize();

        Transform trans = map.Find("on");
        // Only the child at `level - 1` keeps its highlight image; all others are turned off.
        for(int i = 0; i < trans.childCount; i++)
        {
            Image image = trans.GetChild(i).GetComponent<Image>();
            if(i == level - 1)
            {
                image.enabled = true;
            }
            else
            {
                image.enabled = false;
            }
        }

        GameEventTriggerListener listener;
        // `Init` can run many times on the same object, so the listener component is reused if
        // present rather than added again.
        if (!map.GetComponent<GameEventTriggerListener>()){
            listener = map.gameObject.AddComponent<GameEventTriggerListener>();
        }
        else{
            listener = map.GetComponent<GameEventTriggerListener>();
        }
        listener.onDrag = MapOnDrag;

        // Places the current stage at the centre, then clamps to the bounds. Level 1 gives 338,
        // clamped to 146; level 3 gives 0; level 4 gives -169, clamped to -146.
        map.localPosition = new Vector3((3 - level) * mapchild, map.localPosition.y, map.localPosition.z);
        map.localPosition = new Vector3(Mathf.Clamp(map.localPosition.x, mapleft, mapright), map.localPosition.y, map.localPosition.z);

        Transform trans2 = map.Find("on");
        Sprite spOff = Resources.Load<Sprite>("Textures/UI/MapUI/wheeloff");
        Sprite spOn = Resources.Load<Sprite>("Textures/UI/MapUI/wheelon");
        Sprite spWheel = Resources.Load<Sprite>("Textures/UI/MapUI/wheel");
        for (int i = 0; i < trans2.childCount; i++)
        {
            Transform transchild = trans2.GetChild(i);
            // Stages before the current one get the "off" wheel, the current one "on", and later
            // ones the plain wheel.
            if (i < PlayerInfo.Info.GetPlayer().playerPoint - 1)
            {
                transchild.Find("level/wheel").GetComponent<Image>().sprite = spOff;
            }else if(i == PlayerInfo.Info.GetPlayer().playerPoint - 1)
            {
                transchild.Find("level/wheel").GetComponent<Image>().sprite = spOn;
            }
            else
            {
                transchild.Find("level/wheel").GetComponent<Image>().sprite = spWheel;
            }
        }
    }

    private void MapOnDrag(PointerEventData eventData)
    {
        // Only the horizontal drag delta is used, and the result is clamped so the strip cannot
        // leave its bounds.
        map.localPosition += new Vector3(eventData.delta.x,0,0);
        map.localPosition = new Vector3(Mathf.Clamp(map.localPosition.x, mapleft, mapright), map.localPosition.y, map.localPosition.z);
    }

}
