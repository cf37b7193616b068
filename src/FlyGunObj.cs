/*
 * A drone that, once Init gives it a FlyGun id, shows that gun's sprite, plays an entry animation
 * and then fires FlyBulletObj bullets through BulletManager. Volleys repeat every BulletCD
 * seconds; each volley fires BulletNum shots 0.12 seconds apart, one bullet per column offset from
 * the shoot point. Init uses the child references Start looks up, and FlyGunDisable stops both
 * repeats and hides the drone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyGunObj : MonoBehaviour {

    FlyGun gun;

    Transform shootChild;       //射击点
    SpriteRenderer render;      //渲染层

    int bulletCount;

    AudioSource source;
    AudioSource shootSource;

    SpriteRenderer fire;        //射击火焰

    List<Vector3> shoots = new List<Vector3>();
    string spritePath = "Textures/FlyGun/";

    Animator animator;

    void Awake()
    {
        animator = transform.GetComponent<Animator>();
    }

    void Start () {
        render = transform.Find("flyGun").GetComponent<SpriteRenderer>();
        shootChild = transform.Find("flyGun/shoot/1");

        source = transform.Find("flyGun").GetComponent<AudioSource>();

        shootSource = transform.Find("flyGun/shoot").GetComponent<AudioSource>();

        fire = transform.Find("flyGun/fire").GetComponent<SpriteRenderer>();
	}


    public void Init(int id)
    {
        enabled = true;

        if (SoundController.controller._IsSound)
        {
            source.Play();
        }

        gun = FlyGunManager.getInstance().GetFlyGunById(id);

        SetSprite(gun.GunType);

        // AnimatorBack holds "sta" at 1 for 0.3 seconds, then resets it to 0 before firing starts.
        animator.SetInteger("sta", 1);

        StartCoroutine(AnimatorBack());

        CreateBulletCol();
    }

    //初始化子弹可以产生的列数
    void CreateBulletCol()
    {
        shoots.Clear();

        if (gun.BulletCol == 0)
        {
            // A column count of 0 is raised to 1 so each shot fires at least one bullet.
            gun.BulletCol = 1;
        }

        int m = gun.BulletCol / 2;
        int n = gun.BulletCol % 2;             //如果N = 1 、奇数  N=0 , 偶数

        float x = 0.1f;
        if (n != 0)
        {
            x = 0;
        }

        for (int i = 0; i < gun.BulletCol; i++)
        {
            // Offsets are 0.2 apart and centred on the shoot point: 3 columns give -0.2, 0, 0.2; 2
            // columns give m 1 and x 0.1, so -0.1 and 0.1.
            float offsetX = (i - m) * 0.2f + x;
            shoots.Add(new Vector3(offsetX, 0, 0));
        }
    }

    //等动画结束射击
    IEnumerator AnimatorBack()
    {
        yield return new WaitForSeconds(0.3f);
        animator.SetInteger("sta", 0);
        // Fires immediately, then once every BulletCD; FlyGunDisable cancels this repeat. A drone
        // started again while it flies keeps one repeat.
        CancelInvoke("CreateShoot");
        InvokeRepeating("CreateShoot", 0, gun.BulletCD);
    }

    //设置飞行器的样子
    void SetSprite(int type)
    {
        render.enabled = true;

        // Sprites load from Resources by gun type, for example Textures/FlyGun/7004.
        Sprite pSprite = Resources.Load<Sprite>(spritePath + type + "");

        render.sprite = pSprite;
    }

    //创建射击
    void CreateShoot()
    {
        bulletCount = 0;
        InvokeRepeating("CreateShootNum", 0f, 0.12f);
    }

    //创建射击的子弹数
    void CreateShootNum()
    {
        if(gun.GunType == 7003 || gun.GunType == 7005)
        {
            if (SoundController.controller._IsSound)
            {
                AudioClip clip = SoundController.controller.GetAudioClip("laser");
                shootSource.clip = clip;
                shootSource.Play();
            }
        }

        if(gun.GunType == 7001 || gun.GunType == 7004)
        {
            if (SoundController.controller._IsSound)
            {
                AudioClip clip = SoundController.controller.GetAudioClip("shell");
                shootSource.clip = clip;
                shootSource.Play();             //播放声音
            }
        }

        // FlyBulletObj uses this value to pick the starting sweep of 7004 homing bullets, so the
        // two drones' bullets curve from opposite sides.
        int left = 1;
        if (gameObject.name.Equals("FlyGun1"))
        {
            left = 1;
        }
        else
        {
            left = 2;
        }
        for (int i = 0; i < shoots.Count;i++)
        {
            BulletManager.bulletManager.CreateFlyBulletObj(gun,shootChild.position + shoots[i], shootChild.localPosition, shootChild.eulerAngles , left);
        }

        bulletCount++;
        // The count is checked after firing, so a BulletNum of 0 or 1 still gives one shot per
        // volley.
        if (bulletCount >= gun.BulletNum)
        {
            CancelInvoke("CreateShootNum");
        }

        // Each shot shows the muzzle flash for 0.3 seconds.
        StartCoroutine(FireEnabled());
    }

    //飞行器消失
    public void FlyGunDisable()
    {
        source.Stop();
        CancelInvoke("CreateShoot");
        CancelInvoke("CreateShootNum");
        render.enabled = false;
        enabled = false;
    }

    IEnumerator FireEnabled()
    {
        fire.enabled = true;
        yield return new WaitForSeconds(0.3f);
        fire.enabled = false;
    }
}
