/*
 * Plays sprite-sequence effects on the role for a given prop type. Start collects the
 * RoleEffectObj children of "nor" and "mal" and loads nine sprite sets from Resources.
 * CreateRoleEffect takes an idle "nor" effect, or clones the first "nor" child when none is idle,
 * then picks the sprite set, layer and loop flag from propType and calls Init with the parsed time
 * string.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleEffectSpawner : MonoBehaviour {

	public static RoleEffectSpawner spawner;

    private Sprite[] dachongfengSprites;
    private Sprite[] chongfengSprites;
    private Sprite[] citieSprites;
    private Sprite[] huoliSprites;
    private Sprite[] jingyanSprites;
    private Sprite[] shuangbeiSprites;
    private Sprite[] xuebaoSprites;
    private Sprite[] quanpingSprites;
    private Sprite[] danqijiasuSprites;

    private List<RoleEffectObj> roleEffects= new List<RoleEffectObj>();
    private List<RoleEffectObj> roleMalEffects = new List<RoleEffectObj>();

    private void Awake()
    {
        spawner = this;
    }

    // Use this for initialization
    void Start () {
        // Start must have run before CreateRoleEffect; the "nor" and "mal" children must exist or
        // Find returns null and throws here.
        for (int i = 0; i < transform.Find("nor").childCount;i++) 
        {
            roleEffects.Add(transform.Find("nor").GetChild(i).GetComponent<RoleEffectObj>());
        }
        for (int i = 0; i < transform.Find("mal").childCount; i++)
        {
            roleMalEffects.Add(transform.Find("mal").GetChild(i).GetComponent<RoleEffectObj>());
        }

        dachongfengSprites = Resources.LoadAll<Sprite>("Textures/Effect/dachongfeng");
        chongfengSprites = Resources.LoadAll<Sprite>("Textures/Effect/chongfeng");
        citieSprites = Resources.LoadAll<Sprite>("Textures/Effect/citie");
        huoliSprites = Resources.LoadAll<Sprite>("Textures/Effect/huoli");
        jingyanSprites = Resources.LoadAll<Sprite>("Textures/Effect/jingyan");
        shuangbeiSprites = Resources.LoadAll<Sprite>("Textures/Effect/shuangbei");
        xuebaoSprites = Resources.LoadAll<Sprite>("Textures/Effect/xuebao");
        quanpingSprites = Resources.LoadAll<Sprite>("Textures/Effect/quanping");
        danqijiasuSprites = Resources.LoadAll<Sprite>("Textures/Effect/danqijiasu");
    }
	
    public void CreateRoleEffect(int propType , string t) 
    {
        bool isGetIn = false;
        RoleEffectObj roleEffectObj = null;
        for (int i = 0; i < roleEffects.Count;i++) 
        {
            
            // Null entries are skipped, so a destroyed effect in the list is never chosen.
            if(roleEffects[i] == null)
            {
                continue;
            }
            // The loop does not break, so the last idle effect in the list is the one used.
            if (!roleEffects[i].GetRun()) 
            {
                isGetIn = true;
                roleEffectObj = roleEffects[i];
            }
        }

        if (!isGetIn) 
        {
            // The clone copies the first "nor" child and resets its local position, rotation and
            // scale so it overlays the original.
            GameObject newGameObj = Instantiate(transform.Find("nor").GetChild(0).gameObject);
            newGameObj.transform.SetParent(transform.Find("nor"));
            newGameObj.transform.localPosition = Vector3.zero;
            newGameObj.transform.localEulerAngles = Vector3.zero;
            newGameObj.transform.localScale = Vector3.one;
            roleEffectObj = newGameObj.GetComponent<RoleEffectObj>();
            roleEffects.Add(roleEffectObj);
        }
        Sprite[] sprites = null;
        // Defaults are looping on layer 0; the branches below override these per prop type, for
        // example 6009 gives the jingyan set on layer 1 with no loop.
        bool isLoop = true;
        int layer = 0;

        // The charge types also start the danqijiasu effect on every idle "mal" object, always on
        // layer 1.
        if (propType == 6006 || propType == 8002)
        {
            sprites = chongfengSprites;
            layer = 1;

            for (int i = 0; i < roleMalEffects.Count; i++) 
            {
                if (!roleMalEffects[i].GetRun()) 
                {
                    RoleEffectObj script = roleMalEffects[i];
                    // t is parsed with the current culture on each call; a non-numeric string
                    // throws FormatException.
                    script.Init(danqijiasuSprites, float.Parse(t), 1 ,isLoop);
                }
            }
        }

        else if (propType == 6004 || propType == 8001)
        {// 磁铁
            sprites = citieSprites;

        }
        else if (propType == 6005 || propType == 8003)
        {
            sprites = huoliSprites;
            layer = 1;
        }

        else if (propType == 6009)
        {
            sprites = jingyanSprites;
            layer = 1;
            isLoop = false;
        }
        else if (propType == 6008)
        {
            sprites = shuangbeiSprites;

        }
        else if (propType == 6003)
        {
            sprites = xuebaoSprites;
            layer = 1;
            isLoop = false;
        }
        else if (propType == 5001)
        {
            sprites = quanpingSprites;
            isLoop = false;
        }
        else if (propType == 5006)
        {
            // 道具伤害
            sprites = dachongfengSprites;
            layer = 1;
        }
        // An unmatched propType leaves sprites null, so nothing is started, although a clone made
        // above stays in the pool.
        if (sprites != null && roleEffectObj != null) 
        {
            roleEffectObj.Init(sprites, float.Parse(t), layer, isLoop);
        }
    }
}
