/*
 * Pools visual effects: gun-fire flashes, jewel-hit bursts and floating score texts. Each kind
 * reuses a list entry whose state reads 0 before instantiating its prefab. Burst instances are
 * parented under jewelPar, and Start makes ten of them; Start also finds the role by its tag.
 * While GetShuangBeiTime on the role returns more than 0, the score text switches to a separate
 * prefab and pool and doubles the score. Sprite frame arrays are loaded once in Awake and handed
 * out through getters.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectSpawner : MonoBehaviour
{

    public static EffectSpawner spawn;
    public Transform jewelPar;
    public GameObject firePrefab;
    public GameObject jewelDiePrefab;
    public GameObject jewelDieInPrefab,jewelDieInYePrefab;
    private Sprite[] roleGunFires, jewelGuangs;
    private List<EffectObj> effectScriptList = new List<EffectObj>();
    private List<JewelDieObj> jewelDieScriptList = new List<JewelDieObj>();
    private List<JewelDieInObj> jewelInScriptList = new List<JewelDieInObj>();
    private List<JewelDieInObj> jewelInYeScriptList = new List<JewelDieInObj>();
    private RoleObj role;
    void Awake()
    {
        spawn = this;
        // LoadAll returns every sprite under each path, giving the frame arrays that the two
        // getters serve.
        roleGunFires = Resources.LoadAll<Sprite>("Textures/Effect/roleGunFire");
        jewelGuangs = Resources.LoadAll<Sprite>("Textures/Effect/jewelguang");
    }
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(jewelDiePrefab);
			go.transform.SetParent(jewelPar);
            JewelDieObj script = go.GetComponent<JewelDieObj>();
            jewelDieScriptList.Add(script);
        }
        // Finds the object tagged "role" once; CreateJewelDieInEffect reads it, so a call before
        // Start would meet a null role.
        role = GameObject.FindGameObjectWithTag("role").GetComponent<RoleObj>();
    }


    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 子弹发射闪光出现
    /// </summary>
    /// <param name="pos"></param>
    public void CreateBulletFireEffect(Vector3 pos)
    {
        // On break, script holds the free entry; if none is free it is replaced by the new
        // instance, so Init always gets a live script.
        bool create = false;
        EffectObj script = null;
        for (int i = 0; i < effectScriptList.Count; i++)
        {
            script = effectScriptList[i];
            int sta = script.getEffectState();
            if (sta == 0)
            {
                create = true;
                break;
            }
        }
        if (create == false)
        {
            GameObject go = Instantiate(firePrefab);
            script = go.GetComponent<EffectObj>();
            effectScriptList.Add(script);
        }
        script.Init(pos);
    }
    /// <summary>
    /// 创建宝石打中后的特效
    /// </summary>
    /// <param name="pos"></param>
    public void CreateJewelDieEffect(Vector3 pos)
    {
        bool create = false;
        JewelDieObj script = null;
        for (int i = 0; i < jewelDieScriptList.Count; i++)
        {
            script = jewelDieScriptList[i];
            int sta = script.GetState();
            if (sta == 0)
            {
                create = true;
                break;
            }
        }
        if (create == false)
        {
            GameObject go = Instantiate(jewelDiePrefab);
			go.transform.SetParent (jewelPar);
            script = go.GetComponent<JewelDieObj>();
            jewelDieScriptList.Add(script);
        }
        script.Init(pos);
    }
    /// <summary>
    /// 创建宝石打中后飘的文本
    /// </summary>
    public void CreateJewelDieInEffect(int integral, Vector3 pos, Transform par)
    {
        bool create = false;
        JewelDieInObj script = null;
        GameObject prefab=jewelDieInPrefab;
        List<JewelDieInObj> _List = jewelInScriptList;
        // For example, an integral of 10 becomes 20 while the time is positive and uses the
        // alternate prefab's pool, so the two looks never share instances.
        if (role.GetShuangBeiTime() > 0)
        {
            _List = jewelInYeScriptList;
            prefab = jewelDieInYePrefab;
            integral *= 2;
        }
        for (int i = 0; i < _List.Count; i++)
        {
            script = _List[i];
            int sta = script.GetSta();
            if (sta == 0)
            {
                create = true;
                break;
            }
        }
        if (create == false)
        {
            GameObject go =Instantiate(prefab);
            script = go.GetComponent<JewelDieInObj>();
            _List.Add(script);
        }
        script.Init(integral, pos, par);
    }
    public Sprite[] GetRoleGunFire()
    {
        return roleGunFires;
    }
    public Sprite[] GetJewelGuang()
    {
        return jewelGuangs;
    }
}
