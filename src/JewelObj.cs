/*
 * Drives one obstacle ("jewel") that moves its parent transform. Boss jewels patrol between three
 * fixed points. Others drift vertically at JewelSpeed minus the map speed, plus any push from
 * PowerVec, with x clamped to [-3.1, 3.1]. The _Jewel setter loads stats and refills the health
 * bar, setJewelState switches to RUN and enables the collider, and Init starts the turret when a
 * gun id is set. CutBlood applies damage and updates the bar; at zero a boss plays its death
 * animation and starts the win sequence, while other jewels go through JewelDisable. JewelDisable
 * drops props, awards score, plays effects, stops the turret and parks the parent off-screen after
 * a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JewelObj : MonoBehaviour
{
    public enum JewelState
    {
        IDE = 0,    // 空闲
        RUN = 1,    // 运行
    }

    /// <summary>
    /// Position the parent is moved to once the jewel is disabled.
    /// </summary>
    private Vector3 disablePos = new Vector3(-1000f, -1000f, 0f);

    // 岩石图片
    public JewelBase jewel;
    public SpriteRenderer render;
    private string spritePath = "Textures/Jewel/";

    // 血量条
    private Transform blood;

    // 岩石HP
    public float maxHp;
    /// <summary>
    /// Starts equal to maxHp; for type 1118 it tracks how much health has already been paid out as
    /// drops, in steps of 100.
    /// </summary>
    public float mondHp;

    // 飞机子弹
    private FlyBulletObj flyBulletObj;
    private List<WingBulletObj> wingBulletObj = new List<WingBulletObj>();
    public FlyBulletChildObj flyBulletChildObj;

    // 摄像机
    private CameraObj camera;

    // 岩石状态
    public JewelState jewelState = JewelState.IDE;

    // 父级对象
    private Transform parentTran;

    // 障碍物碰撞器
    private BoxCollider2D boxCollider;

    // 岩石爆炸图片
    private Dictionary<int, Sprite> spriteDic = new Dictionary<int, Sprite>();

    private bool bossLeft;

    private NpcGunObj npcGunObj;

    private AudioSource source;

    /// <summary>
    /// Push velocity applied through Translate in Update; PowerVec sets it, and CancelPowerVec or
    /// JewelDisable clears it.
    /// </summary>
    private Vector3 powerVec = Vector3.zero;

    private float dist;

    /// <summary>
    /// World positions for the boss patrol: left, middle (lower) and right.
    /// </summary>
    private Vector3[] bossPos = new Vector3[] { new Vector3(-1.5f, 5f, 0f), new Vector3(0, 3f, 0), new Vector3(1.5f, 5f, 0) };
    private int bossPosIndex;
    private int bossPosStep = 1;

    private void Awake()
    {
        parentTran = transform.parent;
        boxCollider = transform.GetComponent<BoxCollider2D>();
        render = GetComponent<SpriteRenderer>();
        blood = transform.Find("bloodbg/blood");
        npcGunObj = transform.Find("gun").GetComponent<NpcGunObj>();
        source = transform.GetComponent<AudioSource>();
        camera = GameObject.Find("MainCamera").GetComponent<CameraObj>();
    }

    private void Update()
    {
        if (jewelState == JewelState.RUN)
        {
            if (jewel.isBoss == 1)
            {
                // MoveTowards ends exactly on the target, so this comparison becomes true on
                // arrival and the index advances.
                if (parentTran.position == bossPos[bossPosIndex])
                {
                    if (bossPosIndex == 0)
                    {
                        bossPosStep = 1;
                    }
                    else if (bossPosIndex == 2)
                    {
                        bossPosStep = -1;
                    }
                    // With bossPosStep flipping at 0 and 2, the order is 0,1,2,1,0,...
                    bossPosIndex += bossPosStep;
                }
                parentTran.position = Vector3.MoveTowards(parentTran.position, bossPos[bossPosIndex], 2f * Time.deltaTime);
            }
            else
            {
                // Positive values move up. For example, JewelSpeed 0.5 with _AddSpeed 2 gives -1.5
                // units per second, so the jewel sinks.
                parentTran.localPosition += new Vector3(0, Time.deltaTime * (jewel.JewelSpeed - MapMove.map._AddSpeed), 0);
                parentTran.Translate(powerVec * Time.deltaTime);
                // Only x is clamped; y is kept and z is forced to 0.
                parentTran.position = new Vector3(Mathf.Clamp(parentTran.position.x, -3.1f, 3.1f), parentTran.position.y, 0);
            }
            OutScreenHeight();
        }
    }

    #region 岩石初始化

    // 设置岩石属性
    public JewelBase _Jewel
    {
        get { return jewel; }
        set
        {
            // Fills both maxHp and mondHp from the new stats and resets the bar to full; a boss
            // also starts its sound if sound is on.
            jewel = new JewelBase(value);
            maxHp = jewel.JewelHp;
            mondHp = maxHp;
            blood.localScale = Vector3.one;
            if (jewel.isBoss == 1 && SoundController.controller._IsSound)
            {
                source.Play();
            }
        }
    }

    // 岩石赋初值
    public void Init()
    {
        CreateGun(jewel.JewelGunId);
        enabled = true;
    }
    #endregion

    // 掉血
    public void CutBlood(Gun gun)
    {
        // Group 10 loses exactly 1 health per hit, whatever the gun's attack.
        if (jewel.JewelGroup == 10)
        {
            jewel.JewelHp = jewel.JewelHp - 1f;
        }
        else
        {
            jewel.JewelHp -= gun.GunAtk;
        }
        if (jewel.JewelType == 1118)
        {
            if (jewel.JewelHp > 0)
            {
                // For type 1118, each 100 health lost gives one drop, rounded up. Example: mondHp
                // 1000 and health falls to 750, so the loop runs at 1000, 900 and 800, giving
                // three drops and leaving mondHp at 700.
                if (mondHp - jewel.JewelHp >= 100)
                {
                    for (float hp = mondHp; hp > jewel.JewelHp; hp -= 100)
                    {
                        JewelProp();
                        mondHp -= 100;
                    }
                }
            }
        }
        // The bar scale is the remaining fraction, never below 0; for example, 30 of 120 gives
        // 0.25.
        float hpScale = Mathf.Max(jewel.JewelHp / maxHp, 0);
        blood.localScale = new Vector3(hpScale, 1, 1);
        if (jewel.JewelHp <= 0)
        {
            if (jewel.isBoss == 1)
            {
                transform.GetComponent<Animation>().Play();
                AnimationState animaState = transform.GetComponent<Animation>()["jewel_boss_die"];
                // The boss win sequence starts only once: the first lethal hit turns the collider off,
                // so no further hit, in this frame or during the death animation, starts another.
                if (Timer.timer.gameState != Timer.GameState.WIN && boxCollider.enabled)
                {
                    boxCollider.enabled = false;
                    StartCoroutine(GameWinObj(animaState.length));
                }
            }
            else
            {
                JewelDisable();
                GameController.controller.AddJewelNum(1);
            }
        }
    }

    /// <summary>
    /// Works like the Gun overload, but without the group 10 rule or the type 1118 drops.
    /// </summary>
    public void CutBlood(float cuthp)
    {
        jewel.JewelHp -= cuthp;
        float hpScale = Mathf.Max(jewel.JewelHp / maxHp, 0);
        blood.localScale = new Vector3(hpScale, 1, 1);
        if (jewel.JewelHp <= 0)
        {
            if (jewel.isBoss == 1)
            {
                transform.GetComponent<Animation>().Play();
                AnimationState animaState = transform.GetComponent<Animation>()["jewel_boss_die"];
                if (Timer.timer.gameState != Timer.GameState.WIN && boxCollider.enabled)
                {
                    boxCollider.enabled = false;
                    StartCoroutine(GameWinObj(animaState.length));
                }
            }
            else
            {
                JewelDisable();
                GameController.controller.AddJewelNum(1);
            }
        }
    }

    // 奖杯出现
    private IEnumerator GameWinObj(float t)
    {
        // Waits the length of the death animation, then stops the sound, ends the game, records
        // the boss sprite and name for the player, and disables the jewel with score and effect.
        yield return new WaitForSeconds(t);
        source.Stop();
        GameController.controller.GameEnd();
        Timer.timer.GameWinBefore();
        GameController.controller.AddPlayerJewel(transform.GetComponent<SpriteRenderer>().sprite.name, jewel.JewelName);
        JewelDisable();
    }

    // 设置岩石消失
    public void JewelDisable(bool integral = true, bool effect = true)
    {
        // Only a running jewel can be disabled, so repeated calls do nothing.
        if (jewelState != JewelState.RUN)
        {
            return;
        }

        if (integral)
        {
            if (jewel.JewelType == 1118 && mondHp > 0)
            {
                // The remaining health also pays out in 100 steps, down to and including 0; for
                // example, mondHp 250 drops at 250, 150 and 50, giving three drops.
                for (float hp = mondHp; hp >= 0; hp -= 100)
                {
                    JewelProp();
                    mondHp -= 100;
                }
            }
            else
            {
                JewelProp();
            }
            UIController.ui.SetIntegral(jewel.JewelIntegral); // 获取积分
            JewelSpawner.spawn._JewelCount++;
            // The score popup gets JewelIntegral truncated to an int.
            EffectSpawner.spawn.CreateJewelDieInEffect((int)jewel.JewelIntegral, transform.position, transform.parent);
        }
        flyBulletObj = null;
        wingBulletObj.Clear();

        if (effect)
        {
            EffectSpawner.spawn.CreateJewelDieEffect(transform.position); // 产生岩石爆炸
            if (SoundController.controller._IsSound)
            {
                source.Play();
            }
        }
        // Setting IDE before the chained disables of type 1109 means neighbours reaching back to
        // this jewel find it idle.
        jewelState = JewelState.IDE;

        // Type 1109 disables its neighbours only when it was destroyed with score, not when it
        // left the screen or collided.
        if (integral && jewel.JewelType == 1109)
        { // 悠冠车
            youguancheOut();
        }

        boxCollider.enabled = false;
        npcGunObj.NpcGunDisable();
        _FlyBulletChildObj = null;
        _FlyBulletObj = null;
        powerVec = Vector3.zero;
        CancelInvoke("CancelPowerVec");
        // These listed types shake the camera when they are disabled.
        if (jewel.JewelType == 1109 || jewel.JewelType == 1111 || jewel.JewelType == 1114 || jewel.JewelType == 1115 || jewel.JewelType == 1117 || jewel.JewelType == 1051 || jewel.JewelType == 1052)
        {
            camera.CameraJitter();
        }
        // Type 1301 records the icon and name that PlayerJewel randomised.
        if (jewel.JewelType == 1301)
        {
            GameController.controller.AddPlayerJewel(GetPlayerIconName(), GetPlayerJewelName());
        }
        StartCoroutine(DisableDelay(effect));
        // Disabling the component stops Update; the DisableDelay coroutine still runs, because
        // disabling a MonoBehaviour does not stop its coroutines.
        enabled = false;
    }

    private IEnumerator DisableDelay(bool effect)
    {
        // With an effect it waits 0.05 seconds, otherwise until the next fixed update; then it
        // parks the parent and stops every coroutine on this object, including the endless
        // GuangEnabled loop.
        if (effect)
        {
            yield return new WaitForSeconds(0.05f);
            parentTran.localPosition = disablePos;
            StopAllCoroutines();
        }
        else
        {
            yield return new WaitForFixedUpdate();
            parentTran.localPosition = disablePos;
            StopAllCoroutines();
        }
    }

    // 悠冠车死亡
    private void youguancheOut()
    {
        // Disables every other running jewel within 4.5 units, across all groups the spawner
        // returns, each with score and effect.
        var entries = JewelSpawner.spawn.GetJewelScriptDic(true).GetEnumerator();
        while (entries.MoveNext())
        {
            int count = entries.Current.Value.Count;
            for (int j = 0; j < count; j++)
            {
                JewelObj jewel = entries.Current.Value[j];
                int state = jewel.getJewelState();
                float dist = Vector3.Distance(jewel.transform.position, transform.position);
                if (jewel != this && state != 0 && dist <= 4.5f)
                {
                    jewel.JewelDisable();
                }
            }
        }
    }

    // 岩石掉落道具
    private void JewelProp()
    {
        // Each of the three drop slots holds "0" for no drop, so one JewelProp gives up to three
        // props.
        if (!jewel.JewelODropId.Equals("0"))
        {
            JewelPropCreate(jewel.JewelODropId);
        }
        if (!jewel.JewelSDropId.Equals("0"))
        {
            JewelPropCreate(jewel.JewelSDropId);
        }
        if (!jewel.JewelTDropId.Equals("0"))
        {
            JewelPropCreate(jewel.JewelTDropId);
        }
    }

    private void JewelPropCreate(string id)
    {
        // A slot is a comma list, and one entry is chosen uniformly, because Random.Range with
        // ints excludes its upper bound; for "3,5,7" the index is 0 to 2. Entry "28" becomes "2"
        // while playerFlyGunId is 0.
        string[] ids = id.Split(',');
        int index = Random.Range(0, ids.Length);
        if (PlayerInfo.Info.GetPlayer().playerFlyGunId == 0 && ids[index] == "28")
        {
            ids[index] = "2";
        }
        PropSpawner.spawn.CreateProp(parentTran.position, int.Parse(ids[index]));
        // Prop 68 is a bonus drop whose chance depends on the main gun level: 9/200 (4.5%) at
        // level 3 or below, 7/200 at levels 4 to 6, and 6/200 at level 7 or above. Players with
        // playerPoint below 2 never get it.
        int canCreateImmunity = Random.Range(0, 200);
        if (PlayerInfo.Info.GetPlayer().playerPoint < 2)
        {
            return;
        }
        if (PlayerInfo.Info.GetMainGun(-1).GunLevel <= 3 && canCreateImmunity < 9)
        {
            PropSpawner.spawn.CreateProp(parentTran.position, 68);
        }
        else if (PlayerInfo.Info.GetMainGun(-1).GunLevel >= 4 && PlayerInfo.Info.GetMainGun(-1).GunLevel <= 6 && canCreateImmunity < 7)
        {
            PropSpawner.spawn.CreateProp(parentTran.position, 68);
        }
        else if (PlayerInfo.Info.GetMainGun(-1).GunLevel >= 7 && canCreateImmunity < 6)
        {
            PropSpawner.spawn.CreateProp(parentTran.position, 68);
        }
    }

    // 获取岩石状态
    public int getJewelState()
    {
        // Returns 0 for IDE and 1 for RUN.
        return (int)jewelState;
    }

    // 设置岩石状态
    public void setJewelState(int type)
    {
        // Always switches to RUN and re-enables the collider, fetching the collider first if Awake
        // has not cached it.
        jewelState = JewelState.RUN;
        if (boxCollider == null)
        {
            boxCollider = transform.GetComponent<BoxCollider2D>();
        }
        boxCollider.enabled = true;
        powerVec = Vector3.zero;
        if (jewel.JewelType == 1301)
        {
            PlayerJewel();
        }
        if (jewel.JewelType == 1111)
        {
            UIController.ui.BossWarningUI(jewel.JewelName, null);
        }
        if (jewel.isBoss == 1)
        {
            // A boss starts at the middle point and heads for the first one, also when it is reused.
            bossPosIndex = 0;
            parentTran.position = bossPos[bossPosIndex+1];
        }
        if (jewel.JewelType == 1301 || jewel.isBoss == 2)
        {
            // Without an "effect" child the glow is skipped; otherwise GuangEnabled loops until
            // DisableDelay stops all coroutines.
            if (transform.Find("effect") == null)
            {
                return;
            }
            StartCoroutine(GuangEnabled(transform.Find("effect")));
        }
    }

    private void PlayerJewel()
    {
        // Picks a role sprite from 1001 to 1010 and an icon from 0 to 11, because the upper bound
        // is excluded.
        int roleType = Random.Range(1001, 1011);
        Sprite roleSprite = Resources.Load<Sprite>("Textures/Role/role_" + roleType);
        render.sprite = roleSprite;
        int icon = Random.Range(0, 12);
        Sprite iconSprite = Resources.Load<Sprite>("Textures/UI/Common/icon" + icon);
        transform.Find("icon").GetComponent<SpriteRenderer>().sprite = iconSprite;
        string playerName = NameManager.getInstance().GetRandName();
        transform.Find("icon/name").GetComponent<TextMesh>().text = playerName;
        UIController.ui.BossWarningUI(playerName, iconSprite);
    }

    public string GetPlayerIconName()
    {
        return transform.Find("icon").GetComponent<SpriteRenderer>().sprite.name;
    }

    public string GetPlayerJewelName()
    {
        return transform.Find("icon/name").GetComponent<TextMesh>().text;
    }

    // 设置显示图片
    public void SetSprite(Sprite pSprite)
    {
        render.sprite = pSprite;
    }

    // 飞行道具
    public FlyBulletObj _FlyBulletObj
    {
        get { return flyBulletObj; }
        set
        {
            flyBulletObj = value;
        }
    }

    // 设置翅膀
    public List<WingBulletObj> _WingBulletObj
    {
        get { return wingBulletObj; }
    }
    // 添加翅膀
    public void AddWingBulletObj(WingBulletObj obj)
    {
        wingBulletObj.Add(obj);
    }
    // 移除翅膀
    public void RemoveWingBulletObj(WingBulletObj obj)
    {
        if (wingBulletObj.Contains(obj))
        {
            wingBulletObj.Remove(obj);
        }
    }

    // 设置挂载飞机子弹
    public FlyBulletChildObj _FlyBulletChildObj
    {
        get { return flyBulletChildObj; }
        set { flyBulletChildObj = value; }
    }

    // 创建生成岩石的炮
    public void CreateGun(int id)
    {
        if (id != 0)
        {
            npcGunObj.Init(id);
        }
    }

    // 超出屏幕销毁
    private void OutScreenHeight()
    {
        if (jewelState == JewelState.RUN)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(parentTran.position);
            // A screen y below -0.7 pixels means the jewel has passed the bottom edge; it is then
            // disabled without score or effect.
            if (screenPos.y < -0.7 && gameObject.activeSelf == true)
            {
                JewelDisable(false, false);
            }
        }
    }

    // 设置状态
    private IEnumerator InitialState()
    {
        yield return new WaitForSeconds(0.5f);
        jewelState = JewelState.IDE;
        boxCollider.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Bosses ignore these contacts. Hitting an object named "grib" drops props and then
        // disables without score; hitting another "jewel" only disables.
        if (collision.gameObject.name.Contains("grib") && jewel.isBoss != 1)
        {
            JewelProp();
            JewelDisable(false);
        }
        else if (collision.gameObject.name.Contains("jewel") && jewel.isBoss != 1)
        {
            JewelDisable(false);
        }
    }

    /// <summary>
    /// Pushes the jewel at nor times power units per second for 3 seconds, then CancelPowerVec
    /// disables it with score. For example, nor (1,0,0) gives 30 units per second along x, which
    /// the clamp stops at 3.1.
    /// </summary>
    public void PowerVec(Vector3 nor, float power = 30f)
    {
        powerVec = nor * power;
        Invoke("CancelPowerVec", 3);
    }

    private void CancelPowerVec()
    {
        powerVec = Vector3.zero;
        JewelDisable();
    }

    /// <summary>
    /// Loops the glow frames every 0.01 seconds, wrapping back to frame 0; it ends only when the
    /// coroutines are stopped.
    /// </summary>
    private IEnumerator GuangEnabled(Transform trans)
    {
        if (trans == null)
        {
            yield break;
        }
        SpriteRenderer spriteRenderer;
        if (!trans.GetComponent<SpriteRenderer>())
        {
            spriteRenderer = trans.gameObject.AddComponent<SpriteRenderer>();
        }
        else
        {
            spriteRenderer = trans.GetComponent<SpriteRenderer>();
        }
        spriteRenderer.enabled = true;
        Sprite[] fires = EffectSpawner.spawn.GetJewelGuang();
        int frame = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            spriteRenderer.sprite = fires[frame];
            frame++;
            if (frame >= fires.Length)
            {
                frame = 0;
            }
        }
    }
}
