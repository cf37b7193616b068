/*
 * Pools three kinds of bullet objects and reuses any entry whose state reads 0 before
 * instantiating a new one. Plain bullets share one prefab and a list that Start pre-fills with ten
 * instances, and they get a sprite cached by the gun's image name. Flying bullets are pooled per
 * gun type and built from prefabs preloaded in Awake or loaded on demand. Wing bullets load their
 * prefab whenever their pool has no free entry. DisableBullet reaches only the plain-bullet pool.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class BulletManager : MonoBehaviour {
    /// <summary>
    /// Static instance assigned in Awake, through which other scripts reach the pools.
    /// </summary>
    public static BulletManager bulletManager;
    public GameObject prefab;
    private List<BulletObj> bulletScriptList = new List<BulletObj>();
    /// <summary>
    /// Flying-bullet pools keyed by the gun's GunType and created on first use, so each type reuses
    /// only instances of its own prefab.
    /// </summary>
    private Dictionary<int, List<FlyBulletObj>> flyBulletScriptDic = new Dictionary<int, List<FlyBulletObj>>();
    private List<WingBulletObj> wingBulletScriptList = new List<WingBulletObj>();
    /// <summary>
    /// Prefabs preloaded by GunType key; a type missing here is loaded by name from the same
    /// Resources folder when it is needed.
    /// </summary>
    private Dictionary<int, GameObject> flyGunPrefab;
	 private string spritePath = "Textures/Bullet/";
    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();
    void Awake()
    {
        bulletManager = this;
        flyGunPrefab = new Dictionary<int, GameObject>();
        flyGunPrefab[7001] = Resources.Load("Prefabs/Bullet/7001", typeof(GameObject)) as GameObject;
        flyGunPrefab[7002] = Resources.Load("Prefabs/Bullet/7002", typeof(GameObject)) as GameObject;
        flyGunPrefab[7003] = Resources.Load("Prefabs/Bullet/7003", typeof(GameObject)) as GameObject;
        flyGunPrefab[7004] = Resources.Load("Prefabs/Bullet/7004", typeof(GameObject)) as GameObject;
        flyGunPrefab[7005] = Resources.Load("Prefabs/Bullet/7005", typeof(GameObject)) as GameObject;
        flyGunPrefab[7006] = Resources.Load("Prefabs/Bullet/7006", typeof(GameObject)) as GameObject;
    }
    // Use this for initialization
    void Start () {
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(prefab);
            BulletObj script = go.GetComponent<BulletObj>();
            bulletScriptList.Add(script);
        }
    }
    public void LoadBulletSprite(Gun gun)
    {
        Sprite sprite;
        // Fills the sprite cache for the gun's image name, so a later CreateBulletObj for that
        // name finds it without a Resources load.
        if (spriteDic.ContainsKey(gun.BulletImageName))
        {
            sprite = spriteDic[gun.BulletImageName];
        }else
        {
             sprite = Resources.Load<Sprite>(spritePath + gun.BulletImageName);
            spriteDic[gun.BulletImageName] = sprite;
        }
    }
    /// <summary>
    /// 创建子弹
    /// </summary>
    public void CreateBulletObj(Gun gun, Vector3 vec3, Vector3 localVec3, Vector3 euler)
    {
       
        // A nonzero y rotation counts as facing the other way, so the local offset is mirrored on
        // x; for example (0.3, 0.1, 0) becomes (-0.3, 0.1, 0).
        if (euler.y != 0) localVec3 = new Vector3(-localVec3.x, localVec3.y, localVec3.z);
        Sprite sprite;
        if (spriteDic.ContainsKey(gun.BulletImageName))
        {
            sprite = spriteDic[gun.BulletImageName];
        }
        else
        {
            sprite = Resources.Load<Sprite>(spritePath + gun.BulletImageName);
            spriteDic[gun.BulletImageName] = sprite;
        }
        bool create = false;
        // The first pooled bullet with state 0 is reused, and it is detached from any parent
        // before it is repositioned.
        for (int i = 0; i < bulletScriptList.Count; i++)
        {
            BulletObj script = bulletScriptList[i];
            int sta = script.getBulletState();
            if (sta == 0)
            {
                script.transform.SetParent(null);
                script.setNewPosition(gun, vec3, localVec3, euler);
                script.SetSprite(sprite);
                create = true;
                break;
            }
        }
        // A new instance is created, initialised and appended only when every entry is busy, so
        // the pool grows to match the most bullets live at once.
        if (create == false)
        {
            GameObject go = Instantiate(prefab);
            BulletObj script = go.GetComponent<BulletObj>();
            script.Init();
            script.setNewPosition(gun, vec3, localVec3, euler);
            script.SetSprite(sprite);
            bulletScriptList.Add(script);
        }
    }
    /// <summary>
    /// 创建飞镖对象
    /// </summary>
    public void CreateFlyBulletObj(Gun gun, Vector3 vec3, Vector3 localVec3, Vector3 euler,int left)
    {
      
        if (euler.y != 0) localVec3 = new Vector3(-localVec3.x, localVec3.y, localVec3.z);
        List<FlyBulletObj> _flyBulletScriptList;
        if (flyBulletScriptDic.ContainsKey(gun.GunType))
        {
            _flyBulletScriptList = flyBulletScriptDic[gun.GunType];
        }
        else
        {
            _flyBulletScriptList = new List<FlyBulletObj>();
            flyBulletScriptDic[gun.GunType] = _flyBulletScriptList;
        }

        bool create = false;
        for (int i = 0; i < _flyBulletScriptList.Count; i++)
        {
            FlyBulletObj script = _flyBulletScriptList[i];
            int sta = script.getBulletState();
            if (sta == 0)
            {
                script.setNewPosition(gun, vec3, localVec3, euler, left);
                create = true;
                break;
            }
        }
        if (create == false)
        {
            GameObject prefab;
            if (flyGunPrefab.ContainsKey(gun.GunType))
            {
                prefab = flyGunPrefab[gun.GunType];
            }
            else{
                prefab = Resources.Load("Prefabs/Bullet/" + gun.GunType, typeof(GameObject)) as GameObject;
            }
            GameObject go = Instantiate(prefab);
            
            // The pooled script sits on a child named "bullet", so the list holds that child
            // rather than the prefab root.
            FlyBulletObj script = go.transform.Find("bullet").GetComponent<FlyBulletObj>();
            script.setNewPosition(gun, vec3, localVec3, euler,left);

            _flyBulletScriptList.Add(script);
        }
    }
    /// <summary>
    /// 创建机翼子弹
    /// </summary>
    public void CreateWingBulletObj(Vector3 vec3,int left)
    {
        
        bool create = false;
        for (int i = 0; i < wingBulletScriptList.Count; i++)
        {
            WingBulletObj script = wingBulletScriptList[i];
            int sta = script.getBulletState();
            if (sta == 0)
            {
                script.setNewPosition(vec3,left);
                create = true;
                break;
            }
        }
        if (create == false)
        {
            
            // The wing prefab is loaded from Resources each time the pool is full rather than
            // being cached.
            GameObject prefab = Resources.Load("Prefabs/Bullet/wingBullet", typeof(GameObject)) as GameObject;
            GameObject go = Instantiate(prefab);
            WingBulletObj script = go.transform.Find("bullet").GetComponent<WingBulletObj>();
            script.setNewPosition(vec3,left);
            wingBulletScriptList.Add(script);
        }
    }
    /// <summary>
    /// 场景切换时禁用子弹
    /// </summary>
    public void DisableBullet()
    {
        // Calls BulletDisable on every plain bullet regardless of its state; flying and wing
        // bullets are left as they are.
        for (int i = 0; i < bulletScriptList.Count; i++)
        {
            BulletObj script = bulletScriptList[i];
            script.BulletDisable();
        }
    }
}
