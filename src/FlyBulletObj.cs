/*
 * A pooled drone bullet whose script sits on a child while all movement is applied to its parent,
 * part. setNewPosition resets it and picks behaviour by GunType: 7001, 7002, 7003 and 7005 climb
 * straight up at BulletSpeed, 7004 homes on a claimed jewel, and 7006 flies in random upward
 * directions. Hits on objects named jewel or boss call CutBlood and spawn a fire effect.
 * BulletDisable releases the claim, parks part at (-1000, -1000) and turns the script off until
 * the next reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyBulletObj : MonoBehaviour{
    public enum BulletState
    {
        IDE,            //空闲
        RUN,            //运动
    };

    public Bullet bullet;       //子弹属性
    public Gun gun;             //飞行器属性

    JewelObj target;            //锁定目标
    Animation anim;

    public BulletState bulletState;

    Vector3 speedVec;

    RoleObj role;

    Transform part;

    readonly Vector3 disablePos = new Vector3(-1000, -1000, 0);  //禁用坐标

    float _angle = 45;      //追踪角度
    float _addAngle = 2;    //追踪角度的速度

    void Awake()
    {
        // part is what moves, so position and rotation below go through it rather than this
        // transform.
        part = transform.parent;
    }

    void Start()
    {
        bulletState = BulletState.RUN;
        role = GameObject.FindGameObjectWithTag("role").GetComponent<RoleObj>();
    }

    void Update()
    {
        if (bulletState == BulletState.RUN)
        {
            if (gun.GunType == 7001 || gun.GunType == 7002 || gun.GunType == 7003 || gun.GunType == 7005)
            {
                part.transform.position += Vector3.up * Time.deltaTime * gun.BulletSpeed;
            }

            // Homing runs only with a target; a 7004 bullet that finds none is disabled when
            // reset.
            if (gun.GunType == 7004 && target != null)
            {
                //如果目标消失, 那么子弹消失
                if (target.getJewelState() == 0)
                {
                    BulletDisable();
                    return;
                }

                float targetAngle = GetAngle(target.transform.position, transform.position);
                // GetAngle is taken from the target to the bullet, so 180 is removed (added for
                // negatives) to point from bullet to target. A target at offset (1, 1) yields 135,
                // then -45, a clockwise tilt toward it.
                targetAngle = targetAngle < 0 ? targetAngle + 360 - 180 : targetAngle - 180;

                // The heading sweeps by _addAngle each frame from ±45 and snaps to the target
                // angle when the sweep passes it or the target is less than 1 unit above.
                _angle += _addAngle;
                // After a snap, the next step overshoots and snaps back, so the heading keeps
                // following the target.
                if (_addAngle > 0)
                {
                    if (_angle >= targetAngle || target.transform.position.y - transform.position.y < 1)
                    {
                        _angle = targetAngle;
                    }
                }
                else if (_addAngle < 0)
                {
                    if (_angle <= targetAngle || target.transform.position.y - transform.position.y < 1)
                    {
                        _angle = targetAngle;
                    }
                }

                part.transform.rotation = Quaternion.Euler(0, 0, _angle);
                // Moves at 10 units per second along part's up, whatever BulletSpeed is.
                part.transform.Translate(Vector3.up * 10 * Time.deltaTime);
            }

            //霰弹枪
            else if (gun.GunType == 7006)
            {
                OutScreenLeft();
                OutScreenRight();
                OutScreenTop();
                OutScreenBot();

                part.transform.Translate(speedVec * gun.BulletSpeed * Time.deltaTime);
            }
        }
    }

    public int getBulletState()
    {
        return (int)bulletState;
    }

    //设置新位置
    public void setNewPosition(Gun g, Vector3 vec3, Vector3 localVec3, Vector3 euler, int left)
    {
        enabled = true;

        // The Animation is fetched once, lazily, and only if present.
        if (anim == null && transform.GetComponent<Animation>())
        {
            anim = transform.GetComponent<Animation>();
        }

        if (anim != null)
        {
            anim.Play();
        }

        part.transform.eulerAngles = Vector3.zero;
        part.transform.position = vec3;
        bulletState = BulletState.RUN;

        gun = new Gun(g);

        if (gun.GunType == 7004)
        {
            FindTarget();

            //如果没有目标, 那么没有子弹
            if (target == null || target.getJewelState() == 0)
            {
                BulletDisable();
            }
            else
            {
                // left is 2 for any drone not named FlyGun1; that side starts tilted right at -45
                // and sweeps counterclockwise by 3, the other side mirrors it.
                if (left == 2)
                {
                    _angle = -45;
                    _addAngle = 3;
                }
                else
                {
                    _angle = 45;
                    _addAngle = -3;
                }
            }
        }

        //霰弹枪
        if (gun.GunType == 7006)
        {
            speedVec = RangeNormalize();
        }


    }


    //寻找目标
    void FindTarget()
    {
        float nearest = 10000;
        Dictionary<int, List<JewelObj>>.Enumerator enumerator = JewelSpawner.spawn.JewelScriptDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            for (int i = 0; i < enumerator.Current.Value.Count; i++)
            {
                JewelObj tar = enumerator.Current.Value[i];
                int jewelState = tar.getJewelState();
                float distance = Vector3.Distance(tar.transform.position, part.transform.position);
                // Skips state 0 jewels and jewels held by another FlyBulletObj; only jewels above
                // part are candidates, and the nearest wins.
                if (jewelState != 0 && tar._FlyBulletObj == null)
                {
                    if (tar.transform.position.y > part.transform.position.y && distance < nearest)
                    {
                        target = tar;
                        nearest = distance;
                    }
                }
            }
        }
        if (target != null)
        {
            // The claim keeps other bullets off this jewel until BulletDisable releases it.
            target._FlyBulletObj = this;
        }
    }


    //离开视野
    void OnBecameInvisible()
    {
        // Runs when the renderer leaves every camera; inactive parts are skipped.
        if (bulletState == BulletState.RUN && part.gameObject.activeSelf)
        {
            StartCoroutine(InitialState());
        }
    }

    IEnumerator InitialState()
    {
        // Disabling waits until the end of the frame instead of running inside the callback.
        yield return new WaitForEndOfFrame();
        BulletDisable();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Bullets with GunArms 3 deal no contact damage here.
        if (gun.GunArms != 3)
        {
            if (collision.name.Contains("jewel") || collision.name.Contains("boss"))
            {
                JewelObj jewelObj = collision.GetComponent<JewelObj>();
                if (jewelObj)
                {
                    jewelObj.CutBlood(gun);

                    // These types vanish after their first hit; 7003, 7005 and 7006 pass through
                    // and can hit more.
                    if (gun.GunType == 7001 || gun.GunType == 7002 || gun.GunType == 7004)
                    {
                        if (part.gameObject.activeSelf)
                        {
                            StartCoroutine(InitialState());
                        }
                    }

                    EffectSpawner.spawn.CreateBulletFireEffect(part.transform.position);
                }
            }
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }




    //生命消失,　重置状态
    public void BulletDisable()
    {
        StopAllCoroutines();
        
        // Only 7005 bullets are shrunk to zero scale when parked.
        if(gun.GunType == 7005)
        {
            transform.localScale = Vector3.zero;
        }

        bulletState = BulletState.IDE;
        // The claim is released only if this bullet still holds it.
        if (target != null && target._FlyBulletObj == this)
        {
            target._FlyBulletObj = null;
        }
        target = null;
        part.transform.position = disablePos;
        if (anim != null)
        {
            anim.Stop();
        }

        enabled = false;
    }



    float GetAngle(Vector3 a, Vector3 b)
    {
        b.x -= a.x;
        b.y -= a.y;

        float offset = 0;

        if (b.x == 0 && b.y == 0)
        {
            return 0;
        }
        if(b.x > 0 && b.y>0)
        {
            offset = 0;
        }
        else if(b.x > 0 && b.y == 0)
        {
            return -90;
        }
        else if(b.x > 0 && b.y <0)
        {
            offset = 180;
        }
        else if(b.x == 0 && b.y < 0)
        {
            return 180;
        }

        else if(b.x <0 && b.y < 0)
        {
            offset = -180;
        }
        else if(b.x < 0 && b.y ==0)
        {
            return 90;
        }
        else if(b.x < 0 && b.y >0)
        {
            offset = 0;
        }

        // Results lie in (-180, 180], 0 meaning up and positive meaning counterclockwise, the same
        // quadrant handling as FlyBulletLineObj's GetAngle.
        float angle = Mathf.Atan(b.x / b.y) * Mathf.Rad2Deg + offset ;

        return -angle;
    }



    public Vector3 RangeNormalize()
    {
        float x = Random.Range(-1f, 1f);
        float y = Random.Range(0.5f, 1f);

        // x in [-1, 1] and y in [0.5, 1] always give an upward direction; the widest tilt, (±1,
        // 0.5), is about 63 degrees from vertical.
        return new Vector3(x, y, 0).normalized;
    }


    //左边消失
    void OutScreenLeft()
    {
        Vector3 point = Camera.main.WorldToScreenPoint(part.transform.position);

        // Within half a pixel of a side edge, the pellet draws a fresh random direction each frame
        // it stays there.
        if (point.x < 0.5 && part.gameObject.activeSelf)
        {
            speedVec = RangeNormalize();
        }
    }

    void OutScreenRight()
    {
        Vector3 point = Camera.main.WorldToScreenPoint(part.transform.position);

        if(point.x > Screen.width-0.5 && part.gameObject.activeSelf)
        {
            speedVec = RangeNormalize();
        }
    }

    void OutScreenTop()
    {
        Vector3 point = Camera.main.WorldToScreenPoint(part.transform.position);

        // Passing the top edge, or in OutScreenBot the bottom, parks the pellet at the end of the
        // frame.
        if(point.y > Screen.height-0.5 && part.gameObject.activeSelf && part.gameObject.activeSelf)
        {
            StartCoroutine(InitialState());
        }
    }

    void OutScreenBot()
    {
        Vector3 point = Camera.main.WorldToScreenPoint(part.transform.position);

        if (point.y < -0.7 && part.gameObject.activeSelf && part.gameObject.activeSelf)
        {
            StartCoroutine(InitialState());
        }
    }


}
