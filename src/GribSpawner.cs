/*
 * Spawns a level's net formations and falling bombs, with warning markers ahead of them, from two
 * XML tables read at Start. After CreateGribObjs or AgainInvoke, CreateXmlGribObjs repeats every
 * gribCd seconds: it asks GameController for a formation id, then places warnings and net pieces.
 * AgainBombInvoke schedules CreateBombObjs, which drops either one bomb under the shared warning
 * or a whole XML formation using the five short warnings. Each object type is pooled, with a state
 * of 0 meaning free. StopCoroutines cancels every scheduled spawn and hides the warnings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
public class GribSpawner : MonoBehaviour
{
    public static GribSpawner spawn;
    /// <summary>
    /// Pool of net scripts; each sits on the first child of an instantiated prefab, so reuse moves
    /// the parent.
    /// </summary>
    public List<GribObj> GribScriptList;
    public GameObject prefab;
    public List<GribWarnObj> GribWarnScriptList;
    public GameObject GribWarnPrefab;
    /// <summary>
    /// Spawn points read only by RangeBornId when it fills createBornIdList.
    /// </summary>
    public Transform[] GribBorns;
    /// <summary>
    /// Number of distinct spawn points that RangeBornId collects.
    /// </summary>
    private int maxCreateCount = 2;
    public List<BombObj> BombScriptList;
    public GameObject bombPrefab;
    public BombWarnObj bombWarnObj;//警报，坦克时有这一个
    private List<BombWarnObj> bombWarnObjList;//短时警报，林中有5个
    public GameObject bombWarnPrefab;
    public List<int> createBornIdList = new List<int>();//出生的地点，林中出生点最多有2个
    private float gribCd;//网距离地面创造时间
    public List<Transform> BombFormation;
    private float BombCd;//炸弹队形时间
    private Dictionary<int, System.Xml.XmlElement> gribXml = new Dictionary<int, XmlElement>();//网阵的xml文件
    private Dictionary<int, System.Xml.XmlElement> bombXml = new Dictionary<int, XmlElement>();//炸弹的xml文件
    private Dictionary<string, Sprite> gribSpriteDic = new Dictionary<string, Sprite>();
    void Awake()
    {
        spawn = this;
        bombWarnObjList = new List<BombWarnObj>();
        // Five short warnings are made, initialised and disabled up front, so formation bombs can
        // borrow any whose GetRun is false; a bomb that finds none free still drops, without a
        // warning.
        for (int i = 0; i < 5; i++)
        {
            GameObject go = Instantiate(bombWarnPrefab);
            BombWarnObj script = go.GetComponent<BombWarnObj>();
            script.Init(false);
            script.Disable(0);
            bombWarnObjList.Add(script);
        }
        Sprite[] sprites = Resources.LoadAll<Sprite>("Textures/Grib");
        for (int i = 0; i < sprites.Length; i++)
        {
            // If two sprites share a name, the one loaded later wins.
            gribSpriteDic[sprites[i].name] = sprites[i];
        }
    }
    // Use this for initialization
    void Start()
    {
        // Both reads finish on later frames, so until then the dictionaries are empty and a
        // formation lookup would throw.
        StartCoroutine(ReadGribXml());
        StartCoroutine(ReadBombXml());
    }
    public IEnumerator GribMapCreate(string MapName)
    {
        yield return new WaitForEndOfFrame();
       
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Setting _GribCd alone does not reschedule anything; AgainInvoke must follow for the new
    /// value to apply.
    /// </summary>
    public float _GribCd
    {
        get { return gribCd; }
        set { gribCd = value; }
    }
    public float _BombCd
    {
        get { return BombCd; }
        set { BombCd = value; }
    }
    /// <summary>
    /// 游戏进入创造网阵
    /// </summary>
    public void CreateGribObjs()
    {
        // gribCd is used for both the first delay and the interval, so _GribCd must be set before
        // this call.
        InvokeRepeating("CreateXmlGribObjs", gribCd, gribCd);
    }
    public void AgainInvoke()
    {
        // Cancels first, so a changed gribCd takes effect without a second schedule running
        // alongside the old one.
        CancelInvoke("CreateXmlGribObjs");
        InvokeRepeating("CreateXmlGribObjs", gribCd, gribCd);
    }
    /// <summary>
    /// 读取网阵的文件xml
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReadGribXml()
    {
        // The file name embeds the player's playerPoint; for example, a playerPoint of 3 gives
        // Grib3.xml.
        string grib = "Grib" + PlayerInfo.Info.GetPlayer().playerPoint + ".xml";
        string path = Utils.GetAssetFullPath(grib);
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone)
        {
            // Replaces the whole dictionary with what ReadXml.ReadGrib returns for the text and
            // the level's PointGrib.
            gribXml = ReadXml.ReadGrib(www.text, GameController.controller.pointAble.PointGrib);
        }
        www.Dispose();
    }

    /// <summary>
    /// 读取炸弹表的xml文件
    /// </summary>
    /// <returns></returns>
    IEnumerator ReadBombXml()
    {
        string path = Utils.GetAssetFullPath("bomb.xml");
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone)
        {
            bombXml = ReadXml.ReadBomb(www.text, GameController.controller.pointAble.PointBomb);
        }
        www.Dispose();
    }
    /// <summary>
    /// 从xml中创建网阵
    /// </summary>
    private void CreateXmlGribObjs()
    {
        // The id must be a key of gribXml, or the indexer throws and no net appears on that tick.
        int formationId = GameController.controller.GetGribFormationId();

        XmlElement xn = gribXml[formationId];
        StartCoroutine(CreateDelayGribObj(xn));

    }

    /// <summary>
    /// Draws random indices into GribBorns, recursing on repeats, until createBornIdList holds
    /// maxCreateCount distinct ids; it needs GribBorns.Length of at least maxCreateCount to finish.
    /// </summary>
    private void RangeBornId()
    {
        int bornId = Random.Range(0, GribBorns.Length);
        if (this.createBornIdList.Contains(bornId))
        {
            RangeBornId();
        }
        else
        {
            this.createBornIdList.Add(bornId);
        }
        if(this.createBornIdList.Count<this.maxCreateCount){
            RangeBornId();
        }
    }
    /// <summary>
    /// 网阵提示警告，降低危险性
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateDelayGribObj(XmlElement xn)
    {
        // A playerMakeGuide of 1 shows the UI mask before the formation appears.
        if (PlayerInfo.Info.GetPlayer().playerMakeGuide == 1)
        {
            UIController.ui.MaskShow();
        }
        // Warnings are placed first and initialised with this object's transform, then each child
        // element places one net piece from its x, y and name attributes, with no wait in between.
        List<GribWarnObj> warnList=CreateGribWarnObj(xn);
        for(int i = 0; i < warnList.Count; i++)
        {
            warnList[i].Init(transform);
        }
        foreach (XmlElement xe in xn.ChildNodes)
        {
            CreateGribObj(float.Parse(xe.GetAttribute("x")), float.Parse(xe.GetAttribute("y")), xe.GetAttribute("name"));
        }
        yield break;
    }
    /// <summary>
    /// 网阵警告提示出现
    /// </summary>
    /// <param name="xn"></param>
    private List<GribWarnObj> CreateGribWarnObj(XmlElement xn)
    {
        List<GribWarnObj> warnList = new List<GribWarnObj>();
        List<Vector3> vecList = new List<Vector3>();
        // Children whose x lies within 0.5 of a kept column merge into one warning at the lowest
        // y; for example, pieces at (1,4), (1.2,2) and (3,5) give warnings at (1,2) and (3,5).
        foreach (XmlElement xe in xn.ChildNodes){
            float x = float.Parse(xe.GetAttribute("x"));
            float y = float.Parse(xe.GetAttribute("y"));
            bool isVec = false;
            for (int i = 0; i < vecList.Count; i++){
                if (Mathf.Abs(vecList[i].x - x) < 0.5f){
                    vecList[i] = new Vector3(vecList[i].x, Mathf.Min(vecList[i].y, y));
                    isVec = true;
                    break;
                }
            }
            if (!isVec){
                Vector3 vec = new Vector3(x, y, 0);
                vecList.Add(vec);
            }
        }
        for (int i = 0; i < vecList.Count; i++){
            bool create = false;
            GribWarnObj script = null;
            // If no entry is free, script keeps the last checked entry but is then replaced by the
            // new instance, so warnList only holds entries set to state 1.
            for (int j = 0; j < GribWarnScriptList.Count; j++){
                script = GribWarnScriptList[j];
                int state = script._State;
                if (state == 0){
                    script.transform.position = vecList[i];
                    script._State = 1;
                    create = true;
                    break;
                }
            }
            if (create == false){
                GameObject go = Instantiate(this.GribWarnPrefab);
                go.transform.position = vecList[i];
                script = go.GetComponent<GribWarnObj>();
                script._State = 1;
                GribWarnScriptList.Add(script);
            }
            warnList.Add(script);
        }
        return warnList;
    }
    /// <summary>
    /// 创建网的图片
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="spriteName"></param>
    private void CreateGribObj(float x, float y, string spriteName)
    {
        // Each name attribute must match a sprite under Textures/Grib, or this lookup throws
        // KeyNotFoundException.
        Sprite sprite = gribSpriteDic[spriteName];
        bool create = false;
        GribObj script = null;
        for (int i = 0; i < this.GribScriptList.Count; i++)
        {
            script = this.GribScriptList[i];
            int state = script._State;
            if (state == 0)
            {
                // The pooled script is on the prefab's first child, so its parent is moved; a new
                // instance is instead parented to this object, keeping its world position.
                script.transform.parent.position = new Vector3(x, y);
                create = true;
                break;
            }
        }
        if (create == false)
        {
            GameObject go = Instantiate(this.prefab);
            go.transform.position = new Vector3(x, y);
            go.transform.SetParent(this.gameObject.transform, true);
            script = go.transform.GetChild(0).GetComponent<GribObj>();
            this.GribScriptList.Add(script);
        }
        // State 1 and the sprite are set on both paths, marking the piece busy so later calls skip
        // it.
        script._State = 1;
        script.SetSprite(sprite);
    }
    /// <summary>
    /// 变更炸弹的发射时间
    /// </summary>
    public void AgainBombInvoke(bool boss=false)
    {
        // Cancels any earlier schedule. In boss mode bombs fire after 2 s and then every 4.5 s;
        // otherwise BombCd serves as both delay and interval.
        CancelInvoke("CreateBombObjs");
        if (boss)
        {
            InvokeRepeating("CreateBombObjs", 2f, 4.5f);
        }
        else
        {
            InvokeRepeating("CreateBombObjs", BombCd, BombCd);
        }
    }
    /// <summary>
    /// 开始创造炸弹
    /// </summary>
    public void CreateBombObjs()
    {
       
        // The integer overload excludes the upper bound, so idx is 0 or 1. A single bomb drops
        // when a boss is active or idx is 1; outside boss time, idx 0 brings a formation, so each
        // path has even odds.
        int idx = Random.Range(0,2);
        if (Timer.timer.isBoss || idx != 0)
        {
            CreateOneBombObj();
        }
        else
        {
            int formationId = GameController.controller.GetBombFormationId();
            XmlElement xn = bombXml[formationId];
            foreach (XmlElement xe in xn.ChildNodes)
            {
                float x = float.Parse(xe.GetAttribute("x"));
                float y = float.Parse(xe.GetAttribute("y"));
                CreateBombObj(x, y);
            }
           
        }
    }
    /// <summary>
    /// 创建单一炸弹
    /// </summary>
    public void CreateOneBombObj(){
        // The shared warning is made from the short-warning prefab on first need when none was
        // assigned.
        if (bombWarnObj == null)
        {
            GameObject go = Instantiate(bombWarnPrefab);
            bombWarnObj = go.GetComponent<BombWarnObj>();
        }
        bombWarnObj.Init(true);
        StartCoroutine(OneBombObj());
    }
    /// <summary>
    /// 延时创建炸弹
    /// </summary>
    /// <returns></returns>
    IEnumerator OneBombObj()
    {
        // The warning shows for 2 s, then the bomb appears at the warning's x at height 7.
        yield return new WaitForSeconds(2f);
        bombWarnObj.Disable(0.5f);
        bool create = false;
        BombObj script = null;
        for (int i = 0; i < BombScriptList.Count; i++)
        {
            script = BombScriptList[i];
            int state = script.GetBombState();
            if (state == 0)
            {
                script.transform.position = new Vector3(bombWarnObj.transform.position.x, 7f);
                create = true;
                break;
            }
        }
        if (create == false)
        {
            GameObject go = Instantiate(bombPrefab);
            go.transform.position = new Vector3(bombWarnObj.transform.position.x, 7f);
            script = go.transform.GetComponent<BombObj>();
            BombScriptList.Add(script);
        }
        script.Init();

    }
    /// <summary>
    ///创建队形炸弹
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    private void CreateBombObj(float x, float y)
    {
        StartCoroutine(CreateBombObjDelay(x, y));
    }
    /// <summary>
    /// 延时创建队形
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private IEnumerator CreateBombObjDelay(float x, float y)
    {
        if (PlayerInfo.Info.GetPlayer().playerMakeGuide == 1)
        {
            UIController.ui.MaskShow();
        }
        BombWarnObj warn = null;
        float start = 2f;
        // Waits in 0.05 s steps until y*0.25 is down to 2, lowering the drop height 0.2 per step;
        // y=12 gives max_t 3, so 20 steps end at max_t 2 and y 8.
        float max_t = y*0.25f;
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            max_t -= 0.05f;
            y -= 0.2f;
            if(max_t <= start)
            {
                break;
            }
        }
        // Takes the first short warning that is not running, keeps its own y and moves it to the
        // bomb's x.
        for (int i = 0; i < bombWarnObjList.Count; i++)
        {
            if (bombWarnObjList[i].GetRun() == false)
            {
                warn = bombWarnObjList[i];
                warn.Init(false);
                warn.transform.position = new Vector3(x, bombWarnObjList[i].transform.position.y);
                break;
            }
        }
        // If y*0.25 starts at 2 or less, the loop still runs once; for example, y 4 gives max_t 1,
        // then 0.95 and y 3.8, so this waits 0.95 s.
        yield return new WaitForSeconds(max_t);
        if (warn != null)
        {
            warn.Disable(0.5f);
        }
        int bornId = Random.Range(0, createBornIdList.Count);

        bool create = false;
        BombObj script = null;
        for (int i = 0; i < BombScriptList.Count; i++)
        {
            script = BombScriptList[i];
            int state = script.GetBombState();
            if (state == 0)
            {
                script.transform.position = new Vector3(x, y);
                create = true;
                break;
            }
        }
        if (create == false)
        {
            GameObject go = Instantiate(bombPrefab);
            go.transform.position = new Vector3(x, y);
            script = go.transform.GetComponent<BombObj>();
            BombScriptList.Add(script);
        }
        script.Init();
    }
    /// <summary>
    /// 隐藏所有的网
    /// </summary>
    public void DisableGrib()
    {
        // Only busy pieces and warnings, those whose state is not 0, are disabled.
        for (int i = 0; i < this.GribScriptList.Count; i++)
        {
            GribObj script = this.GribScriptList[i];
            if (script._State != 0)
            {
                script.GribDisable();
            }
        }
        for (int i = 0; i < this.GribWarnScriptList.Count; i++)
        {
            GribWarnObj script = this.GribWarnScriptList[i];
            if (script._State != 0)
            {
                script.Disable();
            }
        }
    }
    /// <summary>
    /// 隐藏所有的炸弹
    /// </summary>
    public void DisableBomb()
    {
        for (int i = 0; i < this.BombScriptList.Count; i++)
        {
            BombObj script = this.BombScriptList[i];
            if (script.GetBombState() != 0)
            {
                script.BombDisable();
            }
        }
    }
    public void StopCoroutines()
    {
        // CancelInvoke with no name stops both repeating schedules, and StopAllCoroutines halts
        // any pending delayed bombs or file reads; then every warning in each pool is disabled
        // regardless of its state.
        CancelInvoke();
        StopAllCoroutines();
        if (bombWarnObj != null)
        {
            bombWarnObj.Disable(0.5f);
        }
        for (int i = 0; i < GribWarnScriptList.Count; i++)
        {
            GribWarnScriptList[i].Disable();
        }
        for (int i = 0; i < bombWarnObjList.Count; i++)
        {
            bombWarnObjList[i].Disable(0.5f);
        }
    }
}
