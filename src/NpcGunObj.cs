/*
 * Enemy turret mounted on a jewel. Init loads the NpcGun by id, collects muzzle points under
 * "shoot/1" and sets the sprite. Every BulletCD seconds it starts a cycle: RotateZ plays a
 * 0.25-second legacy animation that turns the turret toward the player's role, EndAnimation waits
 * for it plus 0.5 seconds, and CreateShootNum then fires a volley every 0.15 seconds until
 * BulletNum volleys have gone. NpcGunDisable ends the cycle and hides the turret.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpcGunObj : MonoBehaviour
{
    private NpcGun gun;
    private SpriteRenderer render;

    // 射击特效
    private SpriteRenderer fireRender;

    // 子弹数量
    private int bulletCount;

    // 子弹生成位置
    private List<Transform> shootChilds = new List<Transform>();

    private string spritePath = "Textures/NpcGun/";
    private RoleObj role;
    private Animation anim;

    private void Awake()
    {
        render = transform.GetComponent<SpriteRenderer>();
        role = GameObject.FindGameObjectWithTag("role").GetComponent<RoleObj>();
        anim = transform.GetComponent<Animation>();
        fireRender = transform.Find("fire").GetComponent<SpriteRenderer>();
    }

    public void Init(int id)
    {
        fireRender.enabled = false;
        gun = NpcGunManager.getInstance().GetNpcGunById(id);
        // GunArms is set to 3 on the returned gun before any bullet is created from it.
        gun.GunArms = 3;
        ChoiceShoot();
        SetSprite(gun.GunImageName);
        InvokeRepeating("CreateShoot", 0, gun.BulletCD);
    }

    private void ChoiceShoot()
    {
        shootChilds.Clear();
        Transform shoot = transform.Find("shoot/1");
        for (int s = 0; s < shoot.childCount; s++)
        {
            shootChilds.Add(shoot.GetChild(s));
        }
    }

    // 设置炮外形
    private void SetSprite(string name)
    {
        render.enabled = true;
        Sprite pSprite = Resources.Load<Sprite>(spritePath + name);
        render.sprite = pSprite;
    }

    // 创建子弹
    private void CreateShoot()
    {
        // Resets the volley count at the start of each cycle, before the turn begins.
        bulletCount = 0;
        RotateZ();
    }

    // 角色转向
    private void RotateZ()
    {
        AnimationClip anima = new AnimationClip();
        anima.legacy = true;
        // 目标角度
        float end = GetAngle(role.transform.position, transform.position);
        // 当前角度
        float cur = transform.localEulerAngles.z;
        // Maps 0–360 to -180–180, so a current angle of 350 becomes -10 and the curve starts from
        // there.
        cur = cur > 180 ? cur - 360 : cur;
        // 创建一个动画曲线
        AnimationCurve curve = AnimationCurve.Linear(0, cur, 0.25f, end);
        // 设置动画曲线
        anima.SetCurve("", typeof(Transform), "localEulerAngles.z", curve);
        anim.wrapMode = WrapMode.Once;
        // 添加状态动画
        anim.AddClip(anima, "rato");
        // 放入动画
        anim.Play("rato");
        AnimationState state = anim["rato"];
        StartCoroutine(EndAnimation(state.length));
    }

    // 计算两点偏角
    private float GetAngle(Vector3 a, Vector3 b)
    {
        // Gets the vector from the role to the turret. The result is 0 when the turret is straight
        // above the role, -90 when it is to the right, 90 to the left and 180 below. Example:
        // offset (1,1) gives -45, and (1,-1) gives atan(-1) = -45, plus 180 = 135, returned as
        // -135.
        b.x -= a.x;
        b.y -= a.y;
        float addAngle = 0;
        if (b.x == 0 && b.y == 0)
        {
            return 0;
        }
        else if (b.x > 0 && b.y > 0)
        {
            addAngle = 0;
        }
        else if (b.x > 0 && b.y == 0)
        {
            return -90;
        }
        else if (b.x > 0 && b.y < 0)
        {
            addAngle = 180;
        }
        else if (b.x == 0 && b.y < 0)
        {
            return 180;
        }
        else if (b.x < 0 && b.y < 0)
        {
            addAngle = -180;
        }
        else if (b.x < 0 && b.y == 0)
        {
            return 90;
        }
        else if (b.x < 0 && b.y > 0)
        {
            addAngle = 0;
        }
        float ang = Mathf.Atan(b.x / b.y) * Mathf.Rad2Deg + addAngle;
        return -ang;
    }

    // 片刻停顿
    private IEnumerator EndAnimation(float t)
    {
        yield return new WaitForSeconds(t + 0.5f);
        // Starts the volley schedule; the first volley fires at once.
        InvokeRepeating("CreateShootNum", 0, 0.15f);
    }
    // 生成子弹
    private void CreateShootNum()
    {
        StartCoroutine(FireEnabled(fireRender));
        for (int s = 0; s < shootChilds.Count; s++)
        {
            // The direction from the turret centre to each muzzle is passed as the bullet's third
            // argument.
            Vector3 angleVec = shootChilds[s].position - transform.position;
            Vector3 localVec = shootChilds[s].position - shootChilds[s].parent.position;
            BulletManager.bulletManager.CreateBulletObj(gun, shootChilds[s].position, angleVec, shootChilds[s].eulerAngles);
        }
        bulletCount++;
        // For example, BulletNum 3 fires volleys at 0, 0.15 and 0.30 seconds, then cancels the
        // schedule.
        if (bulletCount >= gun.BulletNum)
        {
            CancelInvoke("CreateShootNum");
        }
    }
    // 射击特效闪现
    private IEnumerator FireEnabled(SpriteRenderer sprite)
    {
        // Shows the muzzle flash for 0.5 seconds after each volley.
        sprite.enabled = true;
        yield return new WaitForSeconds(0.5f);
        sprite.enabled = false;
    }

    // 取消攻击
    public void NpcGunDisable()
    {
        CancelInvoke("CreateShoot");
        CancelInvoke("CreateShootNum");
        // Turret timers, the pending volley and rendering stop here; the turn animation is not
        // stopped.
        StopAllCoroutines();
        render.enabled = false;
    }
}
