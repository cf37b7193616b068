/*
 * Builds a gun's visuals by swapping placeholder children for a prefab loaded from Resources, then
 * fires by repeating CreateShoot every BulletCD seconds. LoadObj collects muzzle transforms under
 * the prefab's "shoot" node, plus flash transforms under "fire" for GunArms 1. Each shot passes
 * every muzzle's world position, local position and world rotation to BulletManager. _Gun must be
 * assigned before Init or any firing call, because all of them read the gun field. For GunArms 1
 * each shot also dips the gun briefly and plays a flash animation on the fire child with the same
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunObj : MonoBehaviour
{
    /// <summary>
    /// Holds the Gun built by the _Gun setter with skill bonuses applied; it stays null until that
    /// setter runs.
    /// </summary>
    private Gun gun;
    private bool isBullet;
    /// <summary>
    /// Local position of the first child, recorded in LoadObj before that child is replaced; its y
    /// is how far MainGunAnim lowers the gun on each shot.
    /// </summary>
    private Vector3 mainGunVec;
    /// <summary>
    /// Muzzle points; each one spawns one bullet per CreateShoot call.
    /// </summary>
    private List<Transform> shootChilds = new List<Transform>();
    /// <summary>
    /// Matched to shootChilds by index for GunArms 1, because CreateShoot reads fireChilds[s] for
    /// every muzzle s.
    /// </summary>
    private List<Transform> fireChilds = new List<Transform>();
    private string spritePath = "Textures/MainGun/";
    private string prefabPath = "Prefabs/Gun/";

    private Dictionary<string, Sprite> spritePrefab = new Dictionary<string, Sprite>();

    private void Start()
    {
    }

    public void Init()
    {
        LoadObj();
    }

    // 装载预制资源
    private void LoadObj()
    {
        // A non-1 gun at level 0 hides both side mounts and returns early, so nothing is loaded,
        // isBullet stays false and the bullet sprite is not loaded.
        if (gun.GunArms != 1 && gun.GunLevel == 0)
        {
            transform.Find("sceGun0").gameObject.SetActive(false);
            transform.Find("sceGun1").gameObject.SetActive(false); return;
        }
        if (gun.GunArms != 1)
        {
            transform.Find("sceGun0").gameObject.SetActive(true);
            transform.Find("sceGun1").gameObject.SetActive(true);
        }
        GameObject pre = Resources.Load(prefabPath + gun.GunImageName, typeof(GameObject)) as GameObject;
        // If the prefab is not found, the existing children and muzzle lists stay as they were and
        // isBullet is not set, but LoadBulletSprite at the end still runs.
        if (pre != null)
        {
            if (gun.GunArms == 1)
            {
                // The world position is read before the placeholder is destroyed, and SetParent
                // with worldPositionStays true keeps the new instance at that spot.
                Vector3 parentVec = transform.GetChild(0).position;
                mainGunVec = transform.GetChild(0).localPosition;
                Destroy(transform.GetChild(0).gameObject);
                GameObject mainGun = Instantiate(pre);
                mainGun.transform.position = parentVec;
                mainGun.transform.SetParent(transform, true);
                mainGun.transform.name = "mainGun"; // 装载子弹位置

                shootChilds.Clear();
                fireChilds.Clear();
                // Only muzzle group "1" is loaded here; SetShootChilds switches to another group
                // later.
                Transform shoot = mainGun.transform.Find("shoot/1");
                for (int s = 0; s < shoot.childCount; s++)
                {
                    shootChilds.Add(shoot.GetChild(s));
                }
                Transform fire = mainGun.transform.Find("fire/1");
                for (int s = 0; s < fire.childCount; s++)
                {
                    fireChilds.Add(fire.GetChild(s));
                }
            }
            else if (gun.GunArms == 2)
            {
                // GunArms 2 places one prefab instance on each mount and adds both muzzle sets to
                // one list, so every CreateShoot fires from both. fireChilds is not refilled
                // because CreateShoot reads it only for GunArms 1.
                Vector3 sceGun0 = transform.Find("sceGun0").position;
                Destroy(transform.Find("sceGun0").gameObject);
                GameObject mainGun0 = Instantiate(pre);
                mainGun0.transform.position = sceGun0;
                mainGun0.transform.SetParent(transform, true);
                mainGun0.transform.name = "sceGun0"; // 装载子弹位置

                shootChilds.Clear();
                Transform shoot0 = mainGun0.transform.Find("shoot");
                for (int s = 0; s < shoot0.childCount; s++)
                {
                    shootChilds.Add(shoot0.GetChild(s));
                }
                // 左
                Vector3 sceGun1 = transform.Find("sceGun1").position;
                Destroy(transform.Find("sceGun1").gameObject);
                GameObject mainGun1 = Instantiate(pre);
                mainGun1.transform.position = sceGun1;
                mainGun1.transform.SetParent(transform, true);
                // The second instance is turned 180 degrees about Y so that it mirrors the first.
                mainGun1.transform.localEulerAngles = new Vector3(0, 180, 0);
                mainGun1.transform.name = "sceGun1"; // 装载子弹位置

                Transform shoot1 = mainGun1.transform.Find("shoot");
                for (int s = 0; s < shoot1.childCount; s++)
                {
                    shootChilds.Add(shoot1.GetChild(s));
                }
            }
            isBullet = true;
        }
        BulletManager.bulletManager.LoadBulletSprite(gun);
    }

    public void BulletBegin()
    {
        // The sound plays once when firing starts, not once per shot, on the scene object named
        // "bulletSource".
        if (SoundController.controller._IsSound)
        {
            GameObject.Find("bulletSource").GetComponent<AudioSource>().Play();
        }
        // The first shot happens immediately (delay 0), then repeats every BulletCD seconds. Each
        // call adds another repeating schedule, and CancelInvoke by name removes all of them.
        InvokeRepeating("CreateShoot", 0, gun.BulletCD);
    }

    public void CancelBulletShot()
    {
        CancelInvoke("CreateShoot");
    }

    /// <summary>
    /// Restarts the same schedule as BulletBegin but without the start sound.
    /// </summary>
    public void AgainBulletShot()
    {
        InvokeRepeating("CreateShoot", 0, gun.BulletCD);
    }

    public Gun _Gun
    {
        get { return gun; }
        set
        {
            // The bonuses compound: with GunAtk 100, _AddGunHurt 0.2 and _AddMainGunHurt 0.5, the
            // attack becomes 100 → 120 → 180. When SkillSpawner.spawn is null, no bonus is
            // applied.
            gun = new Gun(value);
            if (SkillSpawner.spawn != null)
            {
                gun.GunAtk += gun.GunAtk * SkillSpawner.spawn._AddGunHurt;
                if (gun.GunArms == 1)
                {
                    gun.GunAtk += gun.GunAtk * SkillSpawner.spawn._AddMainGunHurt;
                }
                else if (gun.GunArms == 2)
                {
                    gun.GunAtk += gun.GunAtk * SkillSpawner.spawn._AddSecGunHurt;
                }
            }
        }
    }


    /// <summary>
    /// Changes the muzzle and flash group for GunArms 1 only; for example, str "2" reads
    /// "mainGun/shoot/2" and "mainGun/fire/2". It relies on the name "mainGun" that LoadObj gives
    /// the instance.
    /// </summary>
    public void SetShootChilds(string str)
    {
        if (gun.GunArms == 1)
        {
            shootChilds.Clear(); fireChilds.Clear();
            Transform shoot = transform.Find("mainGun/shoot/" + str);
            for (int s = 0; s < shoot.childCount; s++)
            {
                shootChilds.Add(shoot.GetChild(s));
            }
            Transform fire = transform.Find("mainGun/fire/" + str);
            for (int s = 0; s < fire.childCount; s++)
            {
                fireChilds.Add(fire.GetChild(s));
            }
        }
    }

    // 生成子弹 
    private void CreateShoot()
    {
        // Only the single main gun dips on each shot.
        if (gun.GunArms == 1)
        {
            StopCoroutine(MainGunAnim());
            StartCoroutine(MainGunAnim());
        }
        for (int s = 0; s < shootChilds.Count; s++)
        {
            BulletManager.bulletManager.CreateBulletObj(gun, shootChilds[s].position, shootChilds[s].localPosition, shootChilds[s].eulerAngles);
            if (gun.GunArms == 1)
            {
                // Starts one flash per muzzle, on the fire child at the same index.
                StartCoroutine(FireEnabled(fireChilds[s]));
            }
        }
    }

    // 主角晃动
    private IEnumerator MainGunAnim()
    {
        // The dip lowers the first child by mainGunVec.y for 0.02 seconds and then adds the same
        // amount back; for example, with a y of 0.3 it drops 0.3 units and returns.
        Transform mainGun = transform.GetChild(0);
        mainGun.localPosition -= new Vector3(0, mainGunVec.y, 0);
        yield return new WaitForSeconds(0.02f);
        mainGun.localPosition += new Vector3(0, mainGunVec.y, 0);
    }

    /// <summary>
    /// Loads "Textures/MainGun/" plus the name onto this object's SpriteRenderer.
    /// </summary>
    public void SetSprite(string name)
    {
        if (spritePrefab.ContainsKey(name))
        {
            Sprite pSprite = Resources.Load<Sprite>(spritePath + name);
            GetComponent<SpriteRenderer>().sprite = pSprite;
        }
        else
        {
            Sprite sprite = Resources.Load<Sprite>(spritePath + name);
            GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    private IEnumerator FireEnabled(SpriteRenderer sprite)
    {
        sprite.enabled = true;
        Sprite[] fires = EffectSpawner.spawn.GetRoleGunFire();
        int iLength = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            sprite.sprite = fires[iLength];
            iLength++;
            if (iLength >= fires.Length)
            {
                sprite.enabled = false;
                break;
            }
        }
    }

    /// <summary>
    /// Adds a SpriteRenderer to the flash transform when it has none, then steps through
    /// EffectSpawner's fire frames every 0.01 seconds and hides the renderer after the last frame.
    /// Five frames, for example, end after about 0.05 seconds.
    /// </summary>
    private IEnumerator FireEnabled(Transform trans)
    {
        SpriteRenderer sprite;
        if (!trans.GetComponent<SpriteRenderer>())
        {
            sprite = trans.gameObject.AddComponent<SpriteRenderer>();
        }
        else
        {
            sprite = trans.GetComponent<SpriteRenderer>();
        }
        sprite.enabled = true;
        Sprite[] fires = EffectSpawner.spawn.GetRoleGunFire();
        int iLength = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            sprite.sprite = fires[iLength];
            iLength++;
            if (iLength >= fires.Length)
            {
                sprite.enabled = false;
                break;
            }
        }
    }
}
