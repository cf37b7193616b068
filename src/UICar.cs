/*
 * Runs the vehicle screen: a carousel that steps through role ids one at a time, plus middle and
 * bottom panels that show upgrade controls for an owned role or skills and purchase terms for a
 * locked one. Init reads the player's current role id into choiceRoleId and calls UpdateData.
 * UpdateData runs Role() first because Role() decides whether the level or nolevel panel is
 * active, and UpdateData then branches on that. Arrow clicks, clicks on a neighbour car and
 * horizontal drags change choiceRoleId, play a slide clip and redraw everything once the clip
 * ends. Upgrade and purchase clicks spend currency through PlayerInfo and then redraw the panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICar : UIBase
{
    /// <summary>
    /// Car node whose "role" child plays the upgrade clips; Role() looks up the same path again on
    /// its own.
    /// </summary>
    private Transform role;
    /// <summary>
    /// Role id shown in the centre of the carousel, 1-based. Role() writes it back as the player's
    /// role whenever it falls in the owned range.
    /// </summary>
    private int choiceRoleId;
    /// <summary>
    /// Its active state means "the shown role is owned". Role() sets it, and UpdateData and
    /// UpdateMidBot read it to pick which panels to fill.
    /// </summary>
    private GameObject level;
    private GameObject nolevel;
    private GameObject botRole;
    /// <summary>
    /// Bottom panel for a locked role. It is the counterpart of botRole, and Role() always sets the
    /// two to opposite states.
    /// </summary>
    private GameObject noBuy;

    private Transform car;
    /// <summary>
    /// Animation on the car node that plays the car_left, car_right and car_back slide clips.
    /// </summary>
    private Animation anim;

    /// <summary>
    /// Optional Animation on this UI's root. It stays null when the root has none, so every use
    /// checks it first.
    /// </summary>
    private Animation animation;
    /// <summary>
    /// Gate for drag input. ChangeDrag clears it for 0.3 seconds so that one swipe moves the
    /// carousel only one step.
    /// </summary>
    private bool bDrag = true;

    /// <summary>
    /// Caches child nodes by fixed hierarchy paths. A renamed child in the prefab makes Find return
    /// null, and the later .gameObject or GetComponent call then fails.
    /// </summary>
    void Awake()
    {
        role = transform.Find("Top/role/car/role");
        level = transform.Find("Mid/level").gameObject;
        nolevel = transform.Find("Mid/nolevel").gameObject;
        botRole = transform.Find("Bot/role").gameObject;
        noBuy = transform.Find("Bot/noBuy").gameObject;

        car = transform.Find("Top/role/car");
        anim = car.GetComponent<Animation>();

        // The root Animation is optional. The car Animation is fetched without a check, so the car
        // node must carry one.
        if (transform.GetComponent<Animation>())
        {
            animation = transform.GetComponent<Animation>();
        }
    }

    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Entry point after base setup. It plays the optional intro clip, then starts from the
    /// player's stored role so the carousel opens on the role currently in use.
    /// </summary>
    public override void Init(int type = 1)
    {
        base.Init(type);
        if (animation != null)
        {
            animation.Play("ui_init");
        }
        choiceRoleId = PlayerInfo.Info.GetPlayer().playerRoleId;
        UpdateData();
    }

    /// <summary>
    /// Full redraw. Role() must come first because it sets level.activeSelf, which this method
    /// reads. Called before Role(), the branch would follow the previous role's state.
    /// </summary>
    void UpdateData()
    {
        Role();
        // Owned role: fill the three upgrade rows and the bottom role panel. Locked role: fill the
        // bottom panel and the skill and purchase panel instead.
        if (level.activeSelf)
        {
            MainGun();
            SceGun(); 
            Hp();
            BotRole();
        }
        else
        {
            BotRole();
            MidNoLevel();
        }
    }

    /// <summary>
    /// Same panel refresh as UpdateData but without Role(). It trusts the level/nolevel state that
    /// the last Role() call left and does not touch the carousel.
    /// </summary>
    void UpdateMidBot()
    {
        if (level.activeSelf)
        {
            MainGun();
            SceGun();
            Hp();
            BotRole();
        }
        else {
            BotRole();
            MidNoLevel();
        }
    }

    /// <summary>
    /// Moves to the previous role. The id changes at once, but the screen is only redrawn after the
    /// slide clip, in EndAnimation.
    /// </summary>
    void RoleLeftClickBack()
    {
        // Role 1 is the lower bound. At id 1 nothing happens, with no clip and no redraw.
        if (choiceRoleId <= 1)
        {
            //没有左边
            return;
        }
        else
        {
            choiceRoleId--; 
        }
        // Sliding to the previous role plays car_right (the car moves right), and the panel clip
        // played afterwards is uicar_mid_left.
        anim.Play("car_right");
        StartCoroutine(EndAnimation(anim["car_right"].length, "uicar_mid_left")); 
    }

    /// <summary>
    /// Moves to the next role. The upper bound is the total number of roles known to
    /// RoleBaseManager, not the number the player owns, so locked roles can be browsed.
    /// </summary>
    void RoleRightClickBack()
    {
        // Example: with 5 roles in the dictionary and choiceRoleId at 5, the click returns without
        // any clip.
        if (choiceRoleId >= RoleBaseManager.getInstance().GetRoleBaseDic().Count)
        {
            //没有右边了
            return;
        }
        else
        {
            choiceRoleId++;
        }
        anim.Play("car_left"); 
        StartCoroutine(EndAnimation(anim["car_left"].length, "uicar_mid_right")); 

    }

    /// <summary>
    /// Waits for the slide clip's length t, then snaps the car back, redraws for the new
    /// choiceRoleId and plays the panel clip. WaitForSeconds uses scaled time, so a changed
    /// timeScale stretches the wait.
    /// </summary>
    IEnumerator EndAnimation(float t, string animationName)
    {
        yield return new WaitForSeconds(t); 
        anim.Play("car_back");
        UpdateData();
        if (animation != null)
        {
            animation.Play(animationName); 
        }
    }

    /// <summary>
    /// Maps a horizontal drag to a step. A negative delta (finger moving left) goes to the next
    /// role, and a positive one goes to the previous role. Deltas between -3 and 3 pixels per event
    /// are ignored.
    /// </summary>
    void RoleOnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        Debug.Log("RoleOnDrag");
        if (bDrag)
        {
            if (eventData.delta.x < -3f)
            {
                // The lockout starts before the bound check inside RoleRightClickBack, so a swipe
                // at the last role still blocks drags for 0.3 seconds.
                StartCoroutine(ChangeDrag());
                RoleRightClickBack();
            }
            else if (eventData.delta.x > 3f)
            {
                StartCoroutine(ChangeDrag());
                RoleLeftClickBack();
            }
        }
    }
    /// <summary>
    /// Clears the drag gate for 0.3 seconds. Only drags are gated, and the arrow buttons keep
    /// working during this time.
    /// </summary>
    IEnumerator ChangeDrag()
    {
        bDrag = false;
        yield return new WaitForSeconds(0.3f);
        bDrag = true;
    }

    #region Role
    /// <summary>
    /// Redraws the centre car and both neighbour cars for choiceRoleId, rewires the arrows and sets
    /// which middle and bottom panels are visible. Both arrows are re-enabled first and hidden
    /// again further down at a bound.
    /// </summary>
    void Role()
    {
        //左箭头
        Transform roleLeftBut = transform.Find("Top/role/leftbut");
        roleLeftBut.gameObject.SetActive(true);
        // Listeners are removed before being added because Role() runs on every redraw; otherwise
        // one click would fire the handler several times.
        roleLeftBut.GetComponent<Button>().onClick.RemoveAllListeners();
        roleLeftBut.GetComponent<Button>().onClick.AddListener(RoleLeftClickBack);

        Transform roleRightBut = transform.Find("Top/role/rightbut");
        roleRightBut.gameObject.SetActive(true);
        roleRightBut.GetComponent<Button>().onClick.RemoveAllListeners();
        roleRightBut.GetComponent<Button>().onClick.AddListener(RoleRightClickBack);

        Transform roleCar = transform.Find("Top/role/car/role");

        GameEventTriggerListener roleEvent = roleCar.GetComponent<GameEventTriggerListener>();
        // Assigned with = rather than +=, so repeated calls replace the handler instead of adding
        // more.
        roleEvent.onDrag = RoleOnDrag; 
        //当前角色
        if (choiceRoleId <= PlayerInfo.Info.roleBaseJson.RoleBaseList.Count)
        {
            // An id no higher than the length of the player's role list counts as owned, which
            // assumes roles are owned in id order. Showing an owned role also makes it the
            // player's active role and saves that.
            PlayerInfo.Info.GetPlayer().playerRoleId = choiceRoleId;
            PlayerInfo.Info.RecordPlayerData();
            RoleBase rolebase = PlayerInfo.Info.GetRoleBase(choiceRoleId);
            Sprite roleNop = Resources.Load<Sprite>("Textures/Role/role_" + rolebase.RoleType);
            roleCar.Find("role").GetComponent<Image>().sprite = roleNop;
            roleCar.Find("role").GetComponent<Image>().SetNativeSize();

            // A gun at level 0 is treated as not yet bought, so its image is hidden on the car.
            if (PlayerInfo.Info.GetMainGun(choiceRoleId).GunLevel == 0)
            {
                roleCar.Find("role/maingun").GetComponent<Image>().enabled = false;
            }
            else
            {
                roleCar.Find("role/maingun").GetComponent<Image>().enabled = true;
                Sprite maingun = Resources.Load<Sprite>("Textures/MainGun/" + PlayerInfo.Info.GetMainGun(choiceRoleId).GunImageName);
                roleCar.Find("role/maingun").GetComponent<Image>().sprite = maingun;
                roleCar.Find("role/anim/main").GetComponent<Image>().sprite = maingun; 
            }

            // The second gun appears twice on the car. Both slots and both animation copies get
            // the same sprite, or all of them are hidden together.
            if (PlayerInfo.Info.GetSceGun(choiceRoleId).GunLevel == 0)
            {
                roleCar.Find("role/scegun1").GetComponent<Image>().enabled = false;
                roleCar.Find("role/scegun2").GetComponent<Image>().enabled = false;
            }
            else
            {
                roleCar.Find("role/scegun1").GetComponent<Image>().enabled = true;
                roleCar.Find("role/scegun2").GetComponent<Image>().enabled = true;
                Sprite scegun1 = Resources.Load<Sprite>("Textures/SceGun/" + PlayerInfo.Info.GetSceGun(choiceRoleId).GunImageName);
                roleCar.Find("role/scegun1").GetComponent<Image>().sprite = scegun1;
                Sprite scegun2 = Resources.Load<Sprite>("Textures/SceGun/" + PlayerInfo.Info.GetSceGun(choiceRoleId).GunImageName);
                roleCar.Find("role/scegun2").GetComponent<Image>().sprite = scegun1;

                roleCar.Find("role/anim/scegun1").GetComponent<Image>().sprite = scegun1;
                roleCar.Find("role/anim/scegun2").GetComponent<Image>().sprite = scegun1;
            }

            Transform roleName = transform.Find("Top/role/name");
            roleName.GetComponent<Text>().text = rolebase.RoleName;

            // The owned path shows the upgrade panel and the bottom skill panel and hides the
            // purchase parts. The locked path below does the opposite.
            level.SetActive(true);
            nolevel.SetActive(false);

            botRole.SetActive(true);
            noBuy.SetActive(false);
            
        }
        //未解锁角色
        else
        {
            // Locked role: data comes from RoleBaseManager's base table, because PlayerInfo holds
            // no record for it. The car shows the role's default main gun from RoleMainGunId and
            // no second guns.
            RoleBase rolebase = RoleBaseManager.getInstance().GetRoleBaseById(choiceRoleId);
            Sprite roleNop = Resources.Load<Sprite>("Textures/Role/role_" + rolebase.RoleType);
            roleCar.Find("role").GetComponent<Image>().sprite = roleNop;
            roleCar.Find("role").GetComponent<Image>().SetNativeSize();

            roleCar.Find("role/maingun").GetComponent<Image>().enabled = true;
            Sprite maingun = Resources.Load<Sprite>("Textures/MainGun/" + GunManager.getInstance().GetGunById(rolebase.RoleMainGunId).GunImageName);
            roleCar.Find("role/maingun").GetComponent<Image>().sprite = maingun;

            roleCar.Find("role/scegun1").GetComponent<Image>().enabled = false;

            roleCar.Find("role/scegun2").GetComponent<Image>().enabled = false;

            Transform roleName = transform.Find("Top/role/name");
            roleName.GetComponent<Text>().text = rolebase.RoleName;

            level.SetActive(false);
            nolevel.SetActive(true);

            botRole.SetActive(false);
            noBuy.SetActive(true);
        }
        //左边角色
        Transform roleLeft = transform.Find("Top/role/car/leftrole");
        // At id 1 there is no previous role, so the left car and the left arrow are hidden
        // together. The second test also hides them if the previous id goes past the total role
        // count.
        if (choiceRoleId <= 1 || choiceRoleId - 1 > RoleBaseManager.getInstance().GetRoleBaseDic().Count)
        {
            roleLeft.gameObject.SetActive(false);
            roleLeftBut.gameObject.SetActive(false);
        }
        else
        {
            roleLeft.gameObject.SetActive(true);
            Button roleLeftButton = roleLeft.Find("role").GetComponent<Button>();
            roleLeftButton.onClick.RemoveAllListeners();
            roleLeftButton.onClick.AddListener(RoleLeftClickBack);
            // The previous role uses the same owned test as the centre one. Example: with 3 roles
            // owned and choiceRoleId at 3, role 2 is owned and its real gun levels are shown.
            if (choiceRoleId - 1 <= PlayerInfo.Info.roleBaseJson.RoleBaseList.Count)
            {
                RoleBase rolebase = PlayerInfo.Info.GetRoleBase(choiceRoleId - 1);
                Sprite roleNop = Resources.Load<Sprite>("Textures/Role/role_" + rolebase.RoleType);
                roleLeft.Find("role").GetComponent<Image>().sprite = roleNop;
                roleLeft.Find("role").GetComponent<Image>().SetNativeSize();
                //maingun
                if (PlayerInfo.Info.GetMainGun(choiceRoleId - 1).GunLevel == 0)
                {
                    roleLeft.Find("role/maingun").GetComponent<Image>().enabled = false;
                }
                else
                {
                    roleLeft.Find("role/maingun").GetComponent<Image>().enabled = true;
                    Sprite maingun = Resources.Load<Sprite>("Textures/MainGun/" + PlayerInfo.Info.GetMainGun(choiceRoleId - 1).GunImageName);
                    roleLeft.Find("role/maingun").GetComponent<Image>().sprite = maingun;
                }
                //scgun
                if (PlayerInfo.Info.GetSceGun(choiceRoleId - 1).GunLevel == 0)
                {
                    roleLeft.Find("role/scegun1").GetComponent<Image>().enabled = false;
                    roleLeft.Find("role/scegun2").GetComponent<Image>().enabled = false;
                }
                else
                {
                    roleLeft.Find("role/scegun1").GetComponent<Image>().enabled = true;
                    roleLeft.Find("role/scegun2").GetComponent<Image>().enabled = true;
                    Sprite scegun1 = Resources.Load<Sprite>("Textures/SceGun/" + PlayerInfo.Info.GetSceGun(choiceRoleId - 1).GunImageName);
                    roleLeft.Find("role/scegun1").GetComponent<Image>().sprite = scegun1;
                    Sprite scegun2 = Resources.Load<Sprite>("Textures/SceGun/" + PlayerInfo.Info.GetSceGun(choiceRoleId - 1).GunImageName);
                    roleLeft.Find("role/scegun2").GetComponent<Image>().sprite = scegun1;
                }
            }
            //未解锁
            else
            {
                // Locked neighbour: it is drawn like a locked centre role, with its default main
                // gun and no second guns.
                RoleBase rolebase = RoleBaseManager.getInstance().GetRoleBaseById(choiceRoleId - 1);
                Sprite roleNop = Resources.Load<Sprite>("Textures/Role/role_" + rolebase.RoleType);
                roleLeft.Find("role").GetComponent<Image>().sprite = roleNop;
                roleLeft.Find("role").GetComponent<Image>().SetNativeSize();

                roleLeft.Find("role/maingun").GetComponent<Image>().enabled = true;
                Sprite maingun = Resources.Load<Sprite>("Textures/MainGun/" + GunManager.getInstance().GetGunById(rolebase.RoleMainGunId).GunImageName);
                roleLeft.Find("role/maingun").GetComponent<Image>().sprite = maingun;

                roleLeft.Find("role/scegun1").GetComponent<Image>().enabled = false;
                roleLeft.Find("role/scegun2").GetComponent<Image>().enabled = false;
            }
        }

        //右边角色
        Transform roleRight = transform.Find("Top/role/car/rightrole");
        // Example: with 5 roles in total and choiceRoleId at 5, id 6 is past the end, so the right
        // car and the right arrow are hidden.
        if (choiceRoleId + 1 > RoleBaseManager.getInstance().GetRoleBaseDic().Count)
        {
            roleRight.gameObject.SetActive(false);
            roleRightBut.gameObject.SetActive(false);
        }
        else
        {
            roleRight.gameObject.SetActive(true);
            Button roleRightButton = roleRight.Find("role").GetComponent<Button>();
            roleRightButton.onClick.RemoveAllListeners();
            roleRightButton.onClick.AddListener(RoleRightClickBack);
            // The right neighbour always takes its body sprite from the base table. Only its gun
            // images depend on whether it is owned.
            RoleBase rolebase = RoleBaseManager.getInstance().GetRoleBaseById(choiceRoleId + 1);
            Sprite roleNop = Resources.Load<Sprite>("Textures/Role/role_" + rolebase.RoleType);
            roleRight.Find("role").GetComponent<Image>().sprite = roleNop;
            roleRight.Find("role").GetComponent<Image>().SetNativeSize();

            if (choiceRoleId + 1 <= PlayerInfo.Info.roleBaseJson.RoleBaseList.Count)
            {
                if (PlayerInfo.Info.GetMainGun(choiceRoleId + 1).GunLevel == 0)
                {
                    roleRight.Find("role/maingun").GetComponent<Image>().enabled = false;
                }
                else
                {
                    roleRight.Find("role/maingun").GetComponent<Image>().enabled = true;
                    Sprite maingun = Resources.Load<Sprite>("Textures/MainGun/" + PlayerInfo.Info.GetMainGun(choiceRoleId + 1).GunImageName);
                    roleRight.Find("role/maingun").GetComponent<Image>().sprite = maingun;
                }

                if (PlayerInfo.Info.GetSceGun(choiceRoleId + 1).GunLevel == 0)
                {
                    roleRight.Find("role/scegun1").GetComponent<Image>().enabled = false;
                    roleRight.Find("role/scegun2").GetComponent<Image>().enabled = false;
                }
                else
                {
                    roleRight.Find("role/scegun1").GetComponent<Image>().enabled = true;
                    roleRight.Find("role/scegun2").GetComponent<Image>().enabled = true;
                    Sprite scegun1 = Resources.Load<Sprite>("Textures/SceGun/" + PlayerInfo.Info.GetSceGun(choiceRoleId + 1).GunImageName);
                    roleRight.Find("role/scegun1").GetComponent<Image>().sprite = scegun1;
                    Sprite scegun2 = Resources.Load<Sprite>("Textures/SceGun/" + PlayerInfo.Info.GetSceGun(choiceRoleId + 1).GunImageName);
                    roleRight.Find("role/scegun2").GetComponent<Image>().sprite = scegun1;
                }
            }
            else {
                roleRight.Find("role/maingun").GetComponent<Image>().enabled = true;
                Gun gun = GunManager.getInstance().GetGunById(rolebase.RoleMainGunId);
                Sprite maingun = Resources.Load<Sprite>("Textures/MainGun/" + gun.GunImageName);
                roleRight.Find("role/maingun").GetComponent<Image>().sprite = maingun;
                roleRight.Find("role/scegun1").GetComponent<Image>().enabled = false;
                roleRight.Find("role/scegun2").GetComponent<Image>().enabled = false;
            }
        }
    }
    #endregion
    /// <summary>
    /// Fills the main-gun upgrade row. The slider runs from the current level up to the maximum for
    /// the gun type, and the button shows the cost and its currency icon. The red marker stays lit
    /// only when the player can pay.
    /// </summary>
    void MainGun()
    {
        Transform mainGun = transform.Find("Mid/level/maingun");
        Transform lv = mainGun.Find("lv");
        Slider lvSlider = lv.GetComponent<Slider>();
        // The -1 argument is passed instead of choiceRoleId. Role() has already stored
        // choiceRoleId as the player's role before UpdateData reaches this method.
        lvSlider.maxValue = GunManager.getInstance().GetGunMaxLevel(PlayerInfo.Info.GetMainGun(-1).GunType);
        lvSlider.value = PlayerInfo.Info.GetMainGun(-1).GunLevel;
        Transform lvValue = mainGun.Find("lvname/value");
        lvValue.GetComponent<Text>().text = PlayerInfo.Info.GetMainGun(-1).GunLevel.ToString() ;

        Transform lvBut = mainGun.Find("lvBut");
        Text butLvValue = lvBut.Find("Text").GetComponent<Text>();
        butLvValue.text = PlayerInfo.Info.GetMainGun(-1).GunLevelValue.ToString();
        lvBut.GetComponent<Button>().enabled = true;
        lvBut.GetComponent<Button>().onClick.RemoveAllListeners();
        lvBut.GetComponent<Button>().onClick.AddListener(() => { ClickMainLv(lv, lvBut); });

        Transform redc = lvBut.Find("red");
        redc.GetComponent<Image>().enabled = true;
        // The first purchase (level 0) is checked against playerMond and shows the zs_01 icon.
        // Later levels are checked against playerMoney and show cp_01. ClickMainLv uses the same
        // split when charging.
        if (PlayerInfo.Info.GetMainGun(-1).GunLevel == 0)
        {
            Sprite md = Resources.Load<Sprite>("Textures/Prop/zs_01");
            lvBut.Find("Image").GetComponent<Image>().sprite = md;
            lvBut.Find("Image").GetComponent<Image>().SetNativeSize();
            if (PlayerInfo.Info.GetPlayer().playerMond < PlayerInfo.Info.GetMainGun(-1).GunLevelValue)
            {redc.GetComponent<Image>().enabled = false;}
        }
        else {
            // Example: cost 500 with playerMoney 400 turns the marker off, but the button stays
            // clickable and the click handler shows the shortage tip instead.
            if (PlayerInfo.Info.GetPlayer().playerMoney < PlayerInfo.Info.GetMainGun(-1).GunLevelValue)
            { redc.GetComponent<Image>().enabled = false; }
            Sprite md = Resources.Load<Sprite>("Textures/Prop/cp_01");
            lvBut.Find("Image").GetComponent<Image>().sprite = md;
            lvBut.Find("Image").GetComponent<Image>().SetNativeSize();
        }
        
        // At or above the maximum level, disabling the Button component stops click handling and
        // hides the marker. The earlier enabled = true resets this when the level data changes.
        if (PlayerInfo.Info.GetMainGun(-1).GunLevel >= GunManager.getInstance().GetGunMaxLevel(PlayerInfo.Info.GetMainGun(-1).GunType))
        { lvBut.GetComponent<Button>().enabled = false;
             redc.GetComponent<Image>().enabled = false;
        }
    }
    /// <summary>
    /// Same layout and rules as MainGun, applied to the second gun's row through GetSceGun.
    /// </summary>
    void SceGun()
    {
        Transform sceGun = transform.Find("Mid/level/scegun");
        Transform lv = sceGun.Find("lv");
        Slider lvSlider = lv.GetComponent<Slider>();
        lvSlider.maxValue = GunManager.getInstance().GetGunMaxLevel(PlayerInfo.Info.GetSceGun(-1).GunType);
        lvSlider.value = PlayerInfo.Info.GetSceGun(-1).GunLevel;
        Transform lvValue = sceGun.Find("lvname/value");
        lvValue.GetComponent<Text>().text = PlayerInfo.Info.GetSceGun(-1).GunLevel.ToString();

        Transform lvBut = sceGun.Find("lvBut");
        Text butLvValue = lvBut.Find("Text").GetComponent<Text>();
        butLvValue.text = PlayerInfo.Info.GetSceGun(-1).GunLevelValue.ToString();
        lvBut.GetComponent<Button>().enabled = true;
        lvBut.GetComponent<Button>().onClick.RemoveAllListeners();
        lvBut.GetComponent<Button>().onClick.AddListener(() => { ClickSceGun(lv, lvBut); });

        Transform redc = lvBut.Find("red"); redc.GetComponent<Image>().enabled = true;
        if (PlayerInfo.Info.GetSceGun(-1).GunLevel == 0)
        {
            Sprite md = Resources.Load<Sprite>("Textures/Prop/zs_01");
            lvBut.Find("Image").GetComponent<Image>().sprite = md;
            lvBut.Find("Image").GetComponent<Image>().SetNativeSize();
            if (PlayerInfo.Info.GetPlayer().playerMond < PlayerInfo.Info.GetSceGun(-1).GunLevelValue)
            {redc.GetComponent<Image>().enabled = false;}
        }
        else
        {
            if (PlayerInfo.Info.GetPlayer().playerMoney < PlayerInfo.Info.GetSceGun(-1).GunLevelValue)
            { redc.GetComponent<Image>().enabled = false; }
            Sprite md = Resources.Load<Sprite>("Textures/Prop/cp_01");
            lvBut.Find("Image").GetComponent<Image>().sprite = md;
            lvBut.Find("Image").GetComponent<Image>().SetNativeSize();
        }
        if (PlayerInfo.Info.GetSceGun(-1).GunLevel >= GunManager.getInstance().GetGunMaxLevel(PlayerInfo.Info.GetSceGun(-1).GunType))
        { lvBut.GetComponent<Button>().enabled = false;
            redc.GetComponent<Image>().enabled = false;
        }
    }
    /// <summary>
    /// Same layout and rules as MainGun, applied to the HP row. The maximum level comes from
    /// HpBaseManager for the HP type.
    /// </summary>
    void Hp()
    { 
        Transform hp = transform.Find("Mid/level/hp");
        Transform lv = hp.Find("lv");
        Slider lvSlider = lv.GetComponent<Slider>();
        lvSlider.maxValue = HpBaseManager.getInstance().GetHpMaxLevel(PlayerInfo.Info.GetHpBase(-1).HpType);
        lvSlider.value = PlayerInfo.Info.GetHpBase(-1).HpLevel;
        Transform lvValue = hp.Find("lvname/value");
        lvValue.GetComponent<Text>().text = PlayerInfo.Info.GetHpBase(-1).HpLevel.ToString();

        Transform lvBut = hp.Find("lvBut");
        Text butLvValue = lvBut.Find("Text").GetComponent<Text>();
        butLvValue.text = PlayerInfo.Info.GetHpBase(-1).HpLevelValue.ToString();
        lvBut.GetComponent<Button>().enabled = true;
        lvBut.GetComponent<Button>().onClick.RemoveAllListeners();
        lvBut.GetComponent<Button>().onClick.AddListener(() => { ClickHp(lv, lvBut); });

        Transform redc = lvBut.Find("red");
        redc.GetComponent<Image>().enabled = true;
        if (PlayerInfo.Info.GetHpBase(-1).HpLevel == 0)
        {
            Sprite md = Resources.Load<Sprite>("Textures/Prop/zs_01");
            lvBut.Find("Image").GetComponent<Image>().sprite = md;
            lvBut.Find("Image").GetComponent<Image>().SetNativeSize();
            if (PlayerInfo.Info.GetPlayer().playerMond < PlayerInfo.Info.GetHpBase(-1).HpLevelValue) {redc.GetComponent<Image>().enabled = false;}
        }
        else {
            if (PlayerInfo.Info.GetPlayer().playerMoney < PlayerInfo.Info.GetHpBase(-1).HpLevelValue)
            { redc.GetComponent<Image>().enabled = false; }
            Sprite md = Resources.Load<Sprite>("Textures/Prop/cp_01");
            lvBut.Find("Image").GetComponent<Image>().sprite = md;
            lvBut.Find("Image").GetComponent<Image>().SetNativeSize();
        }
        // Example: at HP level 10 with a maximum of 10, the button is disabled and the marker is
        // hidden, whatever the player can afford.
        if (PlayerInfo.Info.GetHpBase(-1).HpLevel >= HpBaseManager.getInstance().GetHpMaxLevel(PlayerInfo.Info.GetHpBase(-1).HpType))
        {
            lvBut.GetComponent<Button>().enabled = false;
            redc.GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Fills the bottom panel from base data for choiceRoleId: the role sprite and the descriptions
    /// of its two skills. Owned and locked roles both use it.
    /// </summary>
    void BotRole()
    {
        RoleBase role = RoleBaseManager.getInstance().GetRoleBaseById(choiceRoleId);
        Sprite roleSprt = Resources.Load<Sprite>("Textures/Role/role_" + role.RoleType);
        botRole.GetComponent<Image>().sprite = roleSprt;
        botRole.GetComponent<Image>().SetNativeSize();
        Transform oSkill = botRole.transform.Find("data1/Text");
        Skill skillO = SkillManager.getInstance().GetSkillById(role.RoleOSkillId);
        oSkill.GetComponent<Text>().text = skillO.SkillDesc;

        Transform sSkill = botRole.transform.Find("data2/Text");
        Skill skillS = SkillManager.getInstance().GetSkillById(role.RoleSSkillId);
        sSkill.GetComponent<Text>().text = skillS.SkillDesc;
    }
    /// <summary>
    /// Fills the locked-role panel: the role's two skill descriptions, then either a message with
    /// the purchase conditions or a buy button with the price.
    /// </summary>
    void MidNoLevel()
    {
        RoleBase role = RoleBaseManager.getInstance().GetRoleBaseById(choiceRoleId);
        RoleBase lastRole = RoleBaseManager.getInstance().GetRoleBaseById(choiceRoleId - 1);
        Transform oSkill = nolevel.transform.Find("item1");
        Skill skillO = SkillManager.getInstance().GetSkillById(role.RoleOSkillId);
        oSkill.Find("Text").GetComponent<Text>().text = skillO.SkillDesc;

        Transform sSkill = nolevel.transform.Find("item2");
        Skill skillS = SkillManager.getInstance().GetSkillById(role.RoleSSkillId);
        sSkill.Find("Text").GetComponent<Text>().text = skillS.SkillDesc;
         
        // Buying requires the previous role to be owned, which is tested by a null lookup in the
        // player's data, and the player's level to reach the role's PlayerLevel.
        RoleBase roleBase = PlayerInfo.Info.GetRoleBase(choiceRoleId - 1);
        GameObject notBuy = noBuy.transform.Find("not").gameObject;
        GameObject Buy = noBuy.transform.Find("buyBut").gameObject;
        // The two conditions are exact opposites, so exactly one of the two blocks runs. Example:
        // at player level 8 with a role that needs 10, the message names the previous role and
        // level 10.
        if (roleBase == null || PlayerInfo.Info.GetPlayer().playerLevel < role.PlayerLevel)
        {
            notBuy.SetActive(true);
            Buy.SetActive(false); 
            string name = "需要解锁" + lastRole.RoleName + "以及等级达到" + role.PlayerLevel + "级";
            notBuy.GetComponent<Text>().text = name;
        }
        if(roleBase != null && PlayerInfo.Info.GetPlayer().playerLevel >= role.PlayerLevel)
        {
            notBuy.SetActive(false);
            Buy.SetActive(true);
            Buy.GetComponent<Button>().onClick.RemoveAllListeners();
            // Captures this role's base data, so the click pays that role's RolePriceValue even if
            // choiceRoleId changes afterwards.
            Buy.GetComponent<Button>().onClick.AddListener(() => { BuyCarCallBack(role); });
            Transform Value = Buy.transform.Find("Image/value");
            Value.GetComponent<Text>().text = role.RolePriceValue.ToString();

        }

    }
    /// <summary>
    /// Roles are paid for with playerMond. If it falls short, a tip prefab is spawned next to this
    /// UI and nothing else changes.
    /// </summary>
    void BuyCarCallBack(RoleBase roleBa)
    {
        SoundController.controller.ButSoundPlay();
        if (PlayerInfo.Info.GetPlayer().playerMond < roleBa.RolePriceValue)
        {
            Debug.Log("钻石不够，是否购买？");
            GameObject perfab = (GameObject)Resources.Load("Prefabs/UI/TipUI") as GameObject;
            GameObject tipUI = Instantiate(perfab);
            tipUI.transform.SetParent(transform.parent);
            tipUI.GetComponent<UITip>().Init("钻石不足 无法支付");
            return;
        }
        // The purchase is recorded before UpdateData, so Role() takes the owned path, makes the
        // role active and switches to the upgrade panels. CreateBuyCar reads the role back from
        // the player's data.
        PlayerInfo.Info.RecordBuyCar(choiceRoleId);
        UpdateData();
        CreateBuyCar();
    }
    /// <summary>
    /// Spawns the purchase popup as a sibling of this UI, with the bought role's name on two text
    /// layers and its artwork playing its animation.
    /// </summary>
    void CreateBuyCar()
    {
        GameObject perfab = (GameObject)Resources.Load("Prefabs/UI/BuyCarUI", typeof(GameObject));
        GameObject bcui = GameObject.Instantiate(perfab);
        bcui.name = "BuyCarUI";
        // SetParent keeps the world transform by default, so the offsets, position and scale are
        // reset afterwards. The zero offsets make the popup's edges match its anchors.
        bcui.transform.SetParent(transform.parent);

        RectTransform rec = bcui.GetComponent<RectTransform>();
        rec.offsetMax = Vector2.zero;
        rec.offsetMin = Vector2.zero;
        rec.anchoredPosition3D = Vector3.zero;
        bcui.transform.localScale = Vector3.one;


        RoleBase roleBa = PlayerInfo.Info.GetRoleBase(choiceRoleId);

        Transform name1 = bcui.transform.Find("bg/flybg/info/name");
        Transform name2 = name1.Find("name");
        name1.GetComponent<Text>().text = roleBa.RoleName;
        name2.GetComponent<Text>().text = roleBa.RoleName;

        Sprite roleSpt = Resources.Load<Sprite>("Textures/UI/BuyCarUI/" + roleBa.RoleType);
        bcui.transform.Find("bg/flybg/fly").GetComponent<Image>().sprite = roleSpt;
        bcui.transform.Find("bg/flybg/fly").GetComponent<Animation>().Play();

        Transform sure = bcui.transform.Find("bg/flybg/btu");
        // Each popup is a new instance, so adding the listener without clearing it first cannot
        // stack handlers. Confirming only destroys the popup.
        sure.GetComponent<Button>().onClick.AddListener(() => { Destroy(bcui); });
    }
    /// <summary>
    /// Upgrades the main gun by one level when the player can pay. The level 0 check decides
    /// between playerMond and playerMoney, the same way MainGun chose the icon.
    /// </summary>
    void ClickMainLv(Transform lvbg, Transform lvBut)
    {
        SoundController.controller.ButSoundPlay();
        if (PlayerInfo.Info.GetMainGun(-1).GunLevel == 0)
        {

            if (PlayerInfo.Info.GetPlayer().playerMond < PlayerInfo.Info.GetMainGun(-1).GunLevelValue)
            {
                Debug.Log("钻石不够");
                GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/TipUI");
                GameObject tipUI = Instantiate(prefab);
                tipUI.transform.SetParent(transform.parent);
                tipUI.GetComponent<UITip>().Init("钻石不足 无法支付");
                // On a shortage it returns before any redraw, so the panel stays as it was.
                return;
            }
            // The upgrade call receives only -1, not a price; the charge is not deducted in this
            // method.
            PlayerInfo.Info.AddMainGunLevel(-1);
            TaskSpawner.spawn.AddTaskOm(11, 1); 
            if (SoundController.controller._IsSound) { lvBut.GetComponent<AudioSource>().Play(); }
        }
        else
        {
            if (PlayerInfo.Info.GetPlayer().playerMoney < PlayerInfo.Info.GetMainGun(-1).GunLevelValue)
            {
                Debug.Log("money不够");
                GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/TipUI");
                GameObject tipUI = Instantiate(prefab);
                tipUI.transform.SetParent(transform.parent);
                tipUI.GetComponent<UITip>().Init("金块不足 无法支付");
                return;
            }
            PlayerInfo.Info.AddMainGunLevel(-1);
            TaskSpawner.spawn.AddTaskOm(11, 1);
            if (SoundController.controller._IsSound) { lvBut.GetComponent<AudioSource>().Play(); }
        }
        // After the upgrade, all three rows are redrawn because prices and affordability can
        // change, and Role() is called so the car shows the new gun sprite.
        role.Find("role").GetComponent<Animation>().Play("uicar_main");
        MainGun();
        SceGun();
        Hp();
        Role();
        TaskSpawner.spawn.AddMainTask(2, 1);
    }

    /// <summary>
    /// Same flow as ClickMainLv for the second gun. Here the redraw runs before the uicar_sce clip
    /// starts.
    /// </summary>
    void ClickSceGun(Transform lvbg, Transform lvBut)
    {
        SoundController.controller.ButSoundPlay();
        if (PlayerInfo.Info.GetSceGun(-1).GunLevel == 0)
        {
            if (PlayerInfo.Info.GetPlayer().playerMond < PlayerInfo.Info.GetSceGun(-1).GunLevelValue)
            {
                Debug.Log("钻石不够");
                GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/TipUI");
                GameObject tipUI = Instantiate(prefab);
                tipUI.transform.SetParent(transform.parent);
                tipUI.GetComponent<UITip>().Init("钻石不足 无法支付");
                return;
            }
            PlayerInfo.Info.AddSceGunLevel(-1);
            TaskSpawner.spawn.AddTaskOm(11, 1); 
            if (SoundController.controller._IsSound) { lvBut.GetComponent<AudioSource>().Play(); }
        }
        else
        {
            if (PlayerInfo.Info.GetPlayer().playerMoney < PlayerInfo.Info.GetSceGun(-1).GunLevelValue)
            {
                Debug.Log("money不够");
                GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/TipUI");
                GameObject tipUI = Instantiate(prefab);
                tipUI.transform.SetParent(transform.parent);
                tipUI.GetComponent<UITip>().Init("金块不足 无法支付");
                return;
            }
            PlayerInfo.Info.AddSceGunLevel(-1);
            TaskSpawner.spawn.AddTaskOm(11, 1);
            if (SoundController.controller._IsSound) { lvBut.GetComponent<AudioSource>().Play(); }
        }
        MainGun();
        SceGun();
        Hp();
        Role();
        role.Find("role").GetComponent<Animation>().Play("uicar_sce");
        TaskSpawner.spawn.AddMainTask(2, 1);
    }
    /// <summary>
    /// Same flow as ClickMainLv for the HP level, ending with the uicar_hp clip on the car's role
    /// node.
    /// </summary>
    void ClickHp(Transform lvbg, Transform lvBut)
    {
        SoundController.controller.ButSoundPlay();
        // As in Hp(), level 0 is paid from playerMond and later levels from playerMoney. Example:
        // level 0 with a cost of 50 and playerMond 30 shows the tip and stops there.
        if (PlayerInfo.Info.GetHpBase(-1).HpLevel == 0)
        {
            if (PlayerInfo.Info.GetPlayer().playerMond < PlayerInfo.Info.GetHpBase(-1).HpLevelValue)
            {
                Debug.Log("钻石不够");
                GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/TipUI");
                GameObject tipUI = Instantiate(prefab);
                tipUI.transform.SetParent(transform.parent);
                tipUI.GetComponent<UITip>().Init("钻石不足 无法支付");
                return;
            }
            PlayerInfo.Info.AddHpLevel(-1);
            TaskSpawner.spawn.AddTaskOm(11, 1); 
            if (SoundController.controller._IsSound) { lvBut.GetComponent<AudioSource>().Play(); }
        }
        else
        {
            if (PlayerInfo.Info.GetPlayer().playerMoney < PlayerInfo.Info.GetHpBase(-1).HpLevelValue)
            {
                Debug.Log("money不够");
                GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/TipUI");
                GameObject tipUI = Instantiate(prefab);
                tipUI.transform.SetParent(transform.parent);
                tipUI.GetComponent<UITip>().Init("金块不足 无法支付");
                return;
            }
            PlayerInfo.Info.AddHpLevel(-1);
            TaskSpawner.spawn.AddTaskOm(11, 1);
            if (SoundController.controller._IsSound) { lvBut.GetComponent<AudioSource>().Play(); }
        }
        MainGun();
        SceGun();
        Hp();
        Role();
        role.Find("role").GetComponent<Animation>().Play("uicar_hp");
        TaskSpawner.spawn.AddMainTask(2, 1);
    }
}
