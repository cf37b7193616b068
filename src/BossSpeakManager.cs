/*
 * Loads the boss dialogue table and shows one entry as a popup on the scene canvas. Awake reads
 * the table through StreamFile. Init looks up the entry for a level and type, builds the popup
 * from a prefab the first time and reuses it after that, and BossDesc fills the left or right
 * speaker panel and starts the timer. While bMove is set, Update reveals the popup in stages.
 * Close then moves the popup offscreen after two seconds of real time, runs CloseBack once and,
 * for type 2, calls Timer.timer.GamePlaying.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BossSpeakManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; getInstance searches the scene only while this is still null.
    /// </summary>
    static BossSpeakManager instance = null;
    BossSpeakJson bossSpeakJson;
    Transform canvasTra;
    Transform bg;
    Transform bossSpeakTrans;
    Animation bgAnim;
    public Action CloseBack;
    private Transform trans;
    private float t_action;
    private Vector3 moveVec3;
    /// <summary>
    /// Offscreen spot used to hide the popup without destroying it, so CreateBossSpeak can bring
    /// the same object back.
    /// </summary>
    private Vector3 actVec3 = new Vector3(-10000f,-10000f,0f);
    public static BossSpeakManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(BossSpeakManager)) as BossSpeakManager;
        }
        return instance;
    }
    private void Awake()
    {
        instance = null;
        instance = GetComponent<BossSpeakManager>();
        ReadBossSpeak();
    }
    /// <summary>
    /// Does nothing once the table is loaded; the table is filled only when the StreamFile callback
    /// runs.
    /// </summary>
    void ReadBossSpeak()
    {
        if (bossSpeakJson == null)
        {
            StreamFile.ReadBossSpeak(this,
            s =>
            {
                bossSpeakJson = JsonUtility.FromJson<BossSpeakJson>(s);
            });
        }
    }
    /// <summary>
    /// Linear scan that returns the first entry matching both level and type, or null when none
    /// does; it dereferences bossSpeakJson, so the table must already be loaded.
    /// </summary>
    public BossSpeak GetBossSpeak(int point, int typeId)
    {
        for (int i = 0; i < bossSpeakJson.BossSpeakList.Count; i++)
        {
            var bs = bossSpeakJson.BossSpeakList[i];
            if (bs.Level == point && bs.TypeId == typeId)
            {
                return bs;
            }
        }

        return null;
    }
    /// <summary>
    /// _type is stored before the lookup, so GetBossSpeakType reports the last requested type even
    /// when no entry matched and nothing was shown.
    /// </summary>
    public void Init(int point, int typeId = 1)
    {
        _type = typeId;
        var bs = GetBossSpeak(point, typeId);
        if (bs == null)
        {
            return;
        }
        FindCanvas();
        CreateBossSpeak(point, typeId);
    }
    public int GetBossSpeakType()
    {
        return _type;
    }
    void FindCanvas()
    {
        if (canvasTra == null)
        {
            canvasTra = GameObject.Find("Canvas").transform;
        }
    }
    /// <summary>
    /// The first call instantiates the prefab under the canvas and stretches it to fill it; later
    /// calls only move the existing popup back from actVec3 to the centre.
    /// </summary>
    void CreateBossSpeak(int point, int typeId)
    {
        if (bossSpeakTrans == null)
        {
            var go = Resources.Load("Prefabs/UI/BossSpeakUI", typeof(GameObject)) as GameObject;
            bossSpeakTrans = Instantiate(go).transform;
            bossSpeakTrans.SetParent(canvasTra);

            var rect = bossSpeakTrans.GetComponent<RectTransform>();
            // Zero offsets on both corners make the RectTransform fill its parent's rect.
            rect.offsetMax = Vector2.zero;
            rect.offsetMin = Vector2.zero;
            rect.anchoredPosition3D = Vector3.zero;
            bossSpeakTrans.transform.localScale = Vector3.one;
            bg = bossSpeakTrans.Find("bg");
            bgAnim = bg.GetComponent<Animation>();
        }
        else
        {
            var rect = bossSpeakTrans.GetComponent<RectTransform>();
            rect.anchoredPosition3D = Vector3.zero;
        }
       BossDesc(point,typeId); 
    }

    /// <summary>
    /// Repeats the lookup; Init has already returned early when it was null.
    /// </summary>
    void BossDesc(int point,int typeId)
    {
        var bs = GetBossSpeak(point,typeId);
        if (bs.Left == 1)
        {
            trans =  bg.Find("left");
            // The opposite panel is turned off on every show because a reused popup may still have
            // it active from the previous entry.
            bg.Find("right").gameObject.SetActive(false);
        }
        else
        {
            trans =  bg.Find("right");
            bg.Find("left").gameObject.SetActive(false);
        }
            trans.gameObject.SetActive(true);
        
        var text = trans.Find("speak/value").GetComponent<Text>();
        text.text = bs.Desc;
        var image = trans.Find("role").GetComponent<Image>();
        // The portrait is loaded from Resources by the entry's Icon name; SetNativeSize then sizes
        // the image to that sprite.
        var sprite = Resources.Load<Sprite>("Textures/UI/Point/" + bs.Icon);
        image.sprite = sprite;
        image.SetNativeSize();
        if (bs.Left == 1)
        {
            moveVec3 = new Vector3(131f, 35f, 0f);
        }
        else
        {
            moveVec3 = new Vector3(-138f, 17f, 0f);
        }
        // Real time is used so the reveal and the two-second close still advance when the game's
        // time scale is zero.
        t_action = Time.realtimeSinceStartup;
        bMove = true;
    }
    /// <summary>
    /// Runs every frame while bMove is set, and acts only once two seconds have passed since
    /// t_action. Clearing CloseBack and bMove makes the callback fire at most once per show.
    /// </summary>
    void Close()
    {
        if (Time.realtimeSinceStartup - t_action >= 2f)
        {
            bossSpeakTrans.localPosition = actVec3;
            if (CloseBack != null)
            {
                CloseBack();
                CloseBack = null;
            }            
            bMove = false;

            if(_type == 2)
            {
                Timer.timer.GamePlaying();
            }
        }
    }


    private bool bMove;
    float t_time;
    int _type;
    private void Update()
    {
        if (bMove)
        {
            UpdateAction();
            Close();
        }
    }

    /// <summary>
    /// Staged reveal measured from t_action: background image at once, speaker panel from 0.17 s,
    /// then portrait and speech bubble from 0.34 s.
    /// </summary>
    void UpdateAction()
    {
        if (bg.GetComponent<Image>().enabled == false)
        {
            bg.GetComponent<Image>().enabled = true;
        }

        if (Time.realtimeSinceStartup-t_action>=0.17f)
        {
            if (trans.GetComponent<Image>().enabled == false)
            {
                trans.GetComponent<Image>().enabled = true;
            }
        }

        if (Time.realtimeSinceStartup-t_action>=0.34f)
        {
            if (trans.Find("role").GetComponent<Image>().enabled == false)
            {
                trans.Find("role").GetComponent<Image>().enabled = true;
            }
            // MoveTowards moves at most 100 units per frame, so a bubble 150 units from moveVec3
            // arrives on the second frame and stays there.
            trans.Find("speak").localPosition = Vector3.MoveTowards(trans.Find("speak").localPosition, moveVec3, 100);
        }
    }
}
