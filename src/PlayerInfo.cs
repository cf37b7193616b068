/*
 * Keeps the player's saved state in one persistent component: the profile, battle props, owned
 * vehicles, upgradeable props, fly guns and three task lists. Awake publishes the instance in the
 * static Info field, keeps it across scene loads and schedules LoadScene. Start waits, issues each
 * StreamFile read request and then initialises RankManager. Each read callback treats a null
 * string as "nothing saved": it builds defaults from the config managers and writes them back, and
 * otherwise it parses the JSON with JsonUtility. Every mutator edits the in-memory object and
 * saves it at once, and the currency mutators refresh UITop when it exists.
 */
using System; // Eine Namensbibliothek, die die grundlegende Klasse bereitstellt

using System.Collections.Generic; // Ein Namensraum, die die Generische Klasse bereitstellt
using System.Collections; 
using UnityEngine; 

/// <summary>
/// 加载数据相关
/// </summary>
public class PlayerInfo : MonoBehaviour
{//加载player数据
    /// <summary>
    /// Set in Awake. A later Awake on another instance overwrites it, so the most recently awakened
    /// instance is the one other code reaches through it. AddPlayerProp also routes experience
    /// through it.
    /// </summary>
    public static PlayerInfo Info;
    void Awake()
    {
        //加载数据
        Info = this;
        // Keeps this object and its loaded data alive when LoadScene switches scenes; without it,
        // every getter would lose its data on the first scene change.
        DontDestroyOnLoad(gameObject);
        // Invoke finds the method by its name string, so renaming LoadScene without updating this
        // string stops the scene load without any compile error. The 4-second delay falls after
        // the load requests Start issues at 0.5 seconds.
        Invoke("LoadScene", 4f);
    }
    /// <summary>
    /// Runs as a coroutine. The player read is issued first, so its default path and GetRoleData's
    /// default path both see the same roleId field value.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        GetPlayerData();
        GetPlayerWarPropData();
        GetRoleData();
        GetPropData();
        GetFlyGunData();
        GetTaskData();
        yield return new WaitForSeconds(0.5f);
        // Runs a further 0.5 seconds after the load requests are issued. RankManager.Init is
        // therefore not called in the same frame as the reads.
        RankManager.getInstance().Init();
    }
    void LoadScene()
    {
        SceneSpawner.spawn.LoadScene(1, 0f);
    }
    ///获取与修改玩家信息
    private Player player;
    private long phyTime = 1800L;
    
    /// <summary>
    /// Wraps the pointId field, which defaults to 1. GetPlayerData overwrites it with
    /// player.playerPoint after loading, and AddPlayerPoint increments both together so they stay
    /// in step.
    /// </summary>
    public int _PointId
    {
        get
        {
            return pointId;
        }
        set
        {
            pointId = value;
        }
    }
    /// <summary>
    /// Returns the live object, or null before GetPlayerData's callback has run. Changes a caller
    /// makes to it are written to storage only when some Record method runs afterwards.
    /// </summary>
    public Player GetPlayer()
    {//获取player数据
        return player;
    }
    void GetPlayerData()
    {//玩家数据加载 如果没有玩家数据则创建
        // A null string means no saved player. A new one is built with starting values and saved
        // immediately, so the next launch takes the JSON branch.
        StreamFile.ReadPlayerInfoPlayer(this, (string str) =>
        {
            if (str == null)
            {
                player = new Player();
                PlayerBase playerBase = PlayerBaseManager.getInstance().GetPlayerBaseById(1);
                // Setting playerLastLevel equal to the starting level means PlayerLevelReward pays
                // nothing for the level the player starts at.
                player.playerLevel = playerBase.PlayerLevel;
                player.playerLastLevel = player.playerLevel;
                player.playerPoint = PointManager.getInstance().GetPointById(1).PointId;
                player.playerLastPoint = player.playerPoint;
                player.playerName = "陈小";
                player.playerMoney = 800;
                player.playerMond = 0;
                player.playerPhy = 5;
                player.playerMaxPhy = 5;
                // Uses the roleId field (1 unless PlayerInfoRoleId was set earlier), the same id
                // GetRoleData's default path buys. The new player therefore owns the role it has
                // selected.
                player.playerRoleId = roleId;
                player.isMusic = 1;
                player.isSound = 1;
                player.playerChip = 0;
                RecordPlayerData(player);
            }
            else
            {
                player = JsonUtility.FromJson<Player>(str);
            }
            // Runs in both branches, so _PointId always mirrors the saved point once loading
            // completes.
            _PointId = player.playerPoint;
        }
        );
    }
    /// <summary>
    /// Dispatches on the prop's config record. Types strictly between 6000 and 8000 change a
    /// currency, experience, chips or stamina. Types above 8000 are added as war props by id. Any
    /// other type, including exactly 8000, has no effect. For example, a type-6002 prop with num 50
    /// raises playerMond by 50 and saves.
    /// </summary>
    public void AddPlayerProp(int propId, int num)
    {
        Prop prop = PropManager.getInstance().GetPropById(propId);
        if (prop.PropType > 6000 && prop.PropType < 8000)
        {
            if (prop.PropType == 6001)
            {
                AddPlayerMoney(num);
            }
            else if (prop.PropType == 6002)
            {
                AddPlayerMond(num);
            }
            else if (prop.PropType == 6009)
            {
                // This single-argument overload applies the skill bonus but runs no level-up loop,
                // so the level does not change here.
                PlayerInfo.Info.AddPlayerExp(num);
            }
            else if (prop.PropType == 6010)
            {
                AddPlayerChip(num);
            }
            else if (prop.PropId == 65 || prop.PropId == 66 || prop.PropId == 67)//纯武器道具
            {
                AddPlayerWarProp(prop.PropId, num);
            }
            else if (prop.PropType == 6018)
            {
                AddPlayerPhy(num);
            }
            else if (prop.PropType == 6019)
            {
                // Type 6019 ignores num and only stamps player.phyTime with the current time.
                AddPlayerPhyTime();
                if (UITop.ui != null)
                {
                    UITop.ui.UpdatePhy();
                }
            }
        }
        else if (prop.PropType > 8000)
        {
            AddPlayerWarProp(propId, num);
        }
    }
    /// <summary>
    /// Subtracts without any balance check, so callers must confirm the player can afford the cost.
    /// Unlike the other currency methods, it calls UITop.ui.UpdateMoney with no null check, so it
    /// expects UITop.ui to be set.
    /// </summary>
    public void CutPlayerMoney(int money)
    {//金币减
        player.playerMoney -= money;
        RecordPlayerData(player);
        UITop.ui.UpdateMoney();
    }
    public void AddPlayerMoney(int money)
    {//金币加
        player.playerMoney += money;
        RecordPlayerData(player);
        if (UITop.ui != null)
        {
            UITop.ui.UpdateMoney();
        }
    }
    public void CutPlayerMond(int mond)
    {//钻石减
        player.playerMond -= mond;
        RecordPlayerData(player);
        if (UITop.ui != null)
        {
            UITop.ui.UpdateMond();
        }
    }
    public void AddPlayerMond(int mond)
    {//钻石加
        player.playerMond += mond;
        RecordPlayerData(player);
        if (UITop.ui != null)
        {
            UITop.ui.UpdateMond();
        }
    }
    /// <summary>
    /// Defaults to one point. PlayerPhyTime runs after the subtraction, so the timestamp is taken
    /// only when the result is exactly one below the maximum. With max 5, spending 1 from 5 stamps
    /// it, while spending 1 from 4 or spending 2 from 5 does not.
    /// </summary>
    public void CutPlayerPhy(int phy = 1)
    {//体力减
        player.playerPhy -= phy;
        PlayerPhyTime();
        RecordPlayerData(player);
        if (UITop.ui != null)
        {
            UITop.ui.UpdatePhy();
        }
    }
    /// <summary>
    /// Has no cap at playerMaxPhy, so stamina can exceed the maximum.
    /// </summary>
    public void AddPlayerPhy(int phy)
    {//体力加
        player.playerPhy += phy;
        RecordPlayerData(player);
        if (UITop.ui != null)
        {
            UITop.ui.UpdatePhy();
        }
    }
    /// <summary>
    /// Writes player.phyTime, a different field from player.playerPhyTime, which PlayerPhyTime
    /// sets.
    /// </summary>
    public void AddPlayerPhyTime()
    {
        DateTime time = System.DateTime.Now;
        long now = Utils.ConvertDateTimeLong(time);
        player.phyTime = now;
        RecordPlayerData(player);
    }
    /// <summary>
    /// Compares against the post-spend value. It writes playerPhyTime but does not save;
    /// CutPlayerPhy saves right after calling it.
    /// </summary>
    void PlayerPhyTime()
    {
        if (player.playerMaxPhy - player.playerPhy == 1)
        {
            DateTime time = System.DateTime.Now;
            long now = Utils.ConvertDateTimeLong(time);
            player.playerPhyTime = now;
        }
    }
    /// <summary>
    /// The bonus is truncated to an int before it is added. For example, 100 experience with
    /// _AddExp 0.2 gives 100 + 20 = 120. Without a SkillSpawner, the amount is added unchanged.
    /// </summary>
    public void AddPlayerExp(int addExp)
    {
        if (SkillSpawner.spawn != null)
        {
            addExp = addExp + (int)(addExp * SkillSpawner.spawn._AddExp);
        }
        player.playerAllExp += addExp;
        player.playerExp += addExp;
        RecordPlayerData(player);
    }
    /// <summary>
    /// Experience here is integral/7 (truncated) plus addExp, with no skill bonus. For example,
    /// integral 700 and addExp 10 give 100 + 10 = 110. isRank is set only when the score strictly
    /// beats the stored best.
    /// </summary>
    public void AddPlayerExp(float integral, int addExp)
    {//经验加
        bool isRank = false;
        if(player.playerMaxIntegral < integral)
        {
            isRank = true;
        }
        // The stored best keeps its value on a tie and is otherwise replaced by the truncated
        // score.
        player.playerMaxIntegral = player.playerMaxIntegral > integral ? player.playerMaxIntegral : (int)integral;
        int addeExp = (int)(integral / 7);
        
        addeExp = addeExp + addExp;
        player.playerAllExp += addeExp;
        player.playerExp += addeExp;
        // Each pass spends the current level's requirement and raises the level, repeating while
        // enough experience remains. For example, level 3 needing 100 with 250 experience becomes
        // level 4 with 150. If level 4 needs 120, it becomes level 5 with 30. A PlayerBase record
        // must exist for every level reached.
        while (true)
        {
            float exp = PlayerBaseManager.getInstance().GetPlayerBaseById(player.playerLevel).PlayerExp;
            if (player.playerExp >= exp)
            {
                player.playerLevel++;
                player.playerExp -= (int)exp;
                exp = PlayerBaseManager.getInstance().GetPlayerBaseById(player.playerLevel).PlayerExp;
                if (player.playerExp < exp)
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
        RecordPlayerData(player);
        if (isRank)
        {
            // Called after the save, and only when a new best score was set.
            RankManager.getInstance().ChangePlayerRank();
        }
    }
    /// <summary>
    /// The parameterless RecordPlayerData saves the same player object as the other mutators.
    /// </summary>
    public void AddPlayerChip(int num)
    {
        player.playerChip += num;
        RecordPlayerData();
    }
    public void CutPlayerChip(int num)
    {
        player.playerChip -= num;
        RecordPlayerData();
    }
    public void AddPlayerPoint()
    {//关卡加
        player.playerPoint++;
        _PointId++;
        RecordPlayerData();
    }

    public void PlayerNameAndIcon(string name, int iconId)
    {//名字和头像更换
        player.playerName = name;
        player.playerIcon = iconId;
        RecordPlayerData();
    }
    public void PlayerLevelReward()
    {//玩家升级奖励
        // Pays each level above playerLastLevel up to the current one; playerLastLevel is then set
        // to the current level, so the next call starts above it.
        for (int i = player.playerLastLevel + 1; i <= player.playerLevel; i++)
        {
            PlayerBase pb = PlayerBaseManager.getInstance().GetPlayerBaseById(i);
            // Ids 1 and 2 both pay money, 3 pays diamonds and 41 pays chips, while any other id
            // pays nothing. For example, with playerLastLevel 2 and playerLevel 4, levels 3 and 4
            // are paid. The fields are changed directly, so a single save at the end covers every
            // level.
            if (pb.PlayerPropId == 1 || pb.PlayerPropId == 2)
            {
                player.playerMoney += pb.PlayerPropCount;
            }
            else if (pb.PlayerPropId == 3)
            {
                player.playerMond += pb.PlayerPropCount;
            }
            else if (pb.PlayerPropId == 41)
            {
                player.playerChip += pb.PlayerPropCount;
            }
        }
        player.playerLastLevel = player.playerLevel;
        // Only the diamond and money displays are refreshed; chip changes are not pushed to UITop
        // here.
        if (UITop.ui != null)
        {
            UITop.ui.UpdateMond();
            UITop.ui.UpdateMoney();
        }
        RecordPlayerData();
    }
    int pointId = 1;//通过的关卡id
    /// <summary>
    /// Increments the guide counter, logs it and saves it.
    /// </summary>
    public void AddMaskGuideId()
    {
        player.playerMakeGuide++;
        Debug.Log("playerMakeGuide" + player.playerMakeGuide);
        RecordPlayerData(player);
    }
    public void RecordPlayerData()
    {
        RecordPlayerData(player);
    }
    void RecordPlayerData(Player p)
    {//记录player 数据
        StreamFile.RecordPlayerInfoPlayer(p);
    }
    ////////////////////////////////////////////////////////////战斗相关道具修改加载
    public int PlayerInfoRoleId
    {
        // Exposes the roleId field, which the default player and default role creation read.
        get
        {
            return roleId;
        }
        set
        {
            roleId = value;
        }
    }
    int roleId = 1;//处理以前的职业

    private PlayerWarProp playerWarProp;
    /// <summary>
    /// A null string seeds war-prop entries 65, 66 and 67, each with count 0. Add and Cut only
    /// change existing entries, so ids outside this list are never added.
    /// </summary>
    void GetPlayerWarPropData()
    {//战斗相关道具
        StreamFile.ReadPlayerWarProp(this, (string str) =>
        {
            if (str == null)
            {
                playerWarProp = new PlayerWarProp();
                playerWarProp.warPropList = new List<WarProp>();
                WarProp wp = new WarProp();
                wp.propId = 65;
                wp.propNum = 0;
                playerWarProp.warPropList.Add(wp);
                WarProp wp1 = new WarProp();
                wp1.propId = 66;
                wp1.propNum = 0;
                playerWarProp.warPropList.Add(wp1);
                WarProp wp2 = new WarProp();
                wp2.propId = 67;
                wp2.propNum = 0;
                playerWarProp.warPropList.Add(wp2);
                RecordPlayerWarProp();
            }
            else
            {
                playerWarProp = JsonUtility.FromJson<PlayerWarProp>(str);
            }
        }
          );
    }

    /// <summary>
    /// Returns the live entry, so edits to it are saved only by a later RecordPlayerWarProp.
    /// Returns null for an unknown id.
    /// </summary>
    public WarProp GetPlayerWarProp(int id)
    {
        for (int i = 0; i < playerWarProp.warPropList.Count; i++)
        {
            if (playerWarProp.warPropList[i].propId == id)
            {
                return playerWarProp.warPropList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// An unknown id and a zero count both return 0.
    /// </summary>
    public int GetPlayerWarPropNum(int id)
    {
        for (int i = 0; i < playerWarProp.warPropList.Count; i++)
        {
            if (playerWarProp.warPropList[i].propId == id)
            {
                return playerWarProp.warPropList[i].propNum;
            }
        }
        return 0;
    }

    /// <summary>
    /// Clamps the count at zero, so 3 minus 5 stores 0. Passing bRecord false lets a caller change
    /// several entries and save once through RecordPlayerWarProp.
    /// </summary>
    public void CutPlayerWarProp(int id, int num, bool bRecord = true)
    {
        for (int i = 0; i < playerWarProp.warPropList.Count; i++)
        {
            if (playerWarProp.warPropList[i].propId == id)
            {
                playerWarProp.warPropList[i].propNum -= num;
                playerWarProp.warPropList[i].propNum = playerWarProp.warPropList[i].propNum > 0 ? playerWarProp.warPropList[i].propNum : 0;
                break;
            }
        }
        if (bRecord)
        {
            RecordPlayerWarProp();
        }
    }

    /// <summary>
    /// Has no upper cap. An unknown id changes nothing, but the file is still rewritten when
    /// bRecord is true.
    /// </summary>
    public void AddPlayerWarProp(int id, int num, bool bRecord = true)
    {
        for (int i = 0; i < playerWarProp.warPropList.Count; i++)
        {
            if (playerWarProp.warPropList[i].propId == id)
            {
                playerWarProp.warPropList[i].propNum += num;
                break;
            }
        }
        if (bRecord)
        {
            RecordPlayerWarProp();
        }
    }

    public void RecordPlayerWarProp()
    {//记录数据
        StreamFile.RecordPlayerWarProp(playerWarProp);
    }
    /////角色车辆相关操作
    public RoleBaseJson roleBaseJson;

    /// <summary>
    /// Indexes roleBaseJson.RoleBaseList by RoleId. The Set methods change an entry fetched from
    /// here and then save roleBaseJson, so they rely on the dictionary and the list holding the
    /// same RoleBase objects.
    /// </summary>
    private Dictionary<int, RoleBase> roleDic; //角色字典
    void GetRoleData()
    {//车辆数据
        StreamFile.ReadPlayerInfoRole(this, (string str) =>
        {
            if (str == null)
            {
                // A null string gives ownership of the config role for roleId only, and that role
                // is saved as the whole owned list.
                RoleBase roleBase = RoleBaseManager.getInstance().GetRoleBaseById(roleId);
                roleBaseJson = new RoleBaseJson();
                roleBaseJson.RoleBaseList = new List<RoleBase>();
                roleBaseJson.RoleBaseList.Add(roleBase);
                RecordRoleData(roleBaseJson);
            }
            else
            {
                roleBaseJson = JsonUtility.FromJson<RoleBaseJson>(str);
            }
            roleDic = new Dictionary<int, RoleBase>();
            roleDic.Clear();
            // If two entries share a RoleId, the later one wins in the dictionary, while both
            // remain in the saved list.
            for (int i = 0; i < roleBaseJson.RoleBaseList.Count; i++)
            {
                roleDic[roleBaseJson.RoleBaseList[i].RoleId] = roleBaseJson.RoleBaseList[i];
            }
        }
          );
    }
    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException when the role is not owned; the same
    /// holds for every roleDic[roleId] read below.
    /// </summary>
    void SetRoleMainGunId(int mainGunId, int roleId)
    {//车辆枪械ID
        RoleBase roleBase = roleDic[roleId];
        roleBase.RoleMainGunId = mainGunId;
        RecordRoleData(roleBaseJson);
    }
    void SetRoleSceGunId(int sceGunId, int roleId)
    {
        RoleBase roleBase = roleDic[roleId];
        roleBase.RoleSceGunId = sceGunId;
        RecordRoleData(roleBaseJson);
    }
    void SetRoleHpId(int hpId, int roleId)
    {//车辆hp
        RoleBase roleBase = roleDic[roleId];
        roleBase.RoleHpId = hpId;
        RecordRoleData(roleBaseJson);
    }
    /// <summary>
    /// Adds the role to the list and the dictionary, selects it as the current role and charges
    /// RolePriceValue, truncated, in diamonds. It checks neither the balance nor prior ownership.
    /// Buying an owned role again adds a second list entry and repoints the dictionary to it.
    /// </summary>
    public void RecordBuyCar(int roleId)
    {//保存购买角色
        RoleBase roleBase = RoleBaseManager.getInstance().GetRoleBaseById(roleId);
        roleBaseJson.RoleBaseList.Add(roleBase);
        roleDic[roleId] = roleBase;
        RecordRoleData(roleBaseJson);
        player.playerRoleId = roleId;
        player.playerMond -= (int)roleBase.RolePriceValue;
        RecordPlayerData(player);
        UITop.ui.UpdateMond();
    }
    public List<RoleBase> GetAllRoleBase()
    {
        return roleBaseJson.RoleBaseList;
    }
    void RecordRoleData(RoleBaseJson role)
    {//记录数据
        StreamFile.RecordPlayerInfoRole(role);
    }
    /// <summary>
    /// -1 means the current role. An unowned id returns null here, whereas the gun and HP getters
    /// throw.
    /// </summary>
    public RoleBase GetRoleBase(int roleId = -1)
    {
        if (roleId == -1)
        {
            roleId = player.playerRoleId;
        }
        if (roleDic.ContainsKey(roleId))
        {
            return roleDic[roleId];
        }
        return null;
    }
    /// <summary>
    /// When the stored gun is below its type's maximum level and a SkillSpawner exists, the skill
    /// bonus is added to the gun id. For example, stored id 12 with _AddMainGunLevel 2 returns gun
    /// 14. This relies on the levels of one gun type having consecutive ids.
    /// </summary>
    public Gun GetMainGun(int roleId = -1)
    {
        if (roleId == -1)
        {
            roleId = player.playerRoleId;
        }
        RoleBase roleBase = roleDic[roleId];
        Gun gun = GunManager.getInstance().GetGunById(roleBase.RoleMainGunId);
        int max = GunManager.getInstance().GetGunMaxLevel(gun.GunType); //最大等级,id及枪类型相同
        if (gun.GunLevel < max)
        { //小于最大值等级
            if (SkillSpawner.spawn != null)
            {
                gun = GunManager.getInstance().GetGunById(roleBase.RoleMainGunId + (int)(SkillSpawner.spawn._AddMainGunLevel));
            }
        }
        return gun;
    }
    /// <summary>
    /// The cost is the current level's GunLevelValue. It is paid in diamonds at level 0 and in
    /// money at every later level, with no balance check. The next level is taken as GunId + 1. At
    /// the maximum level, nothing is charged or changed.
    /// </summary>
    public void AddMainGunLevel(int roleId = -1)
    {//升级枪械等级 roleId -1 为 当前用户
        if (roleId == -1)
        {
            roleId = player.playerRoleId;
        }
        RoleBase roleBase = roleDic[roleId];
        Gun gun = GunManager.getInstance().GetGunById(roleBase.RoleMainGunId);

        int max = GunManager.getInstance().GetGunMaxLevel(gun.GunType); //最大等级gun
        if (gun.GunLevel >= max)
        { //大于最大值等级不超过
            return;
        }
        if (gun.GunLevel == 0)
        {
            CutPlayerMond((int)gun.GunLevelValue);
        }
        else
        {
            CutPlayerMoney((int)gun.GunLevelValue);
        }
        gun = GunManager.getInstance().GetGunById(gun.GunId + 1);
        SetRoleMainGunId(gun.GunId, roleId);
    }

    public Gun GetSceGun(int roleId = -1)
    {
        if (roleId == -1)
        {
            roleId = player.playerRoleId;
        }
        RoleBase roleBase = roleDic[roleId];
        return GunManager.getInstance().GetGunById(roleBase.RoleSceGunId);
    }
    /// <summary>
    /// Follows the same rules as AddMainGunLevel for the secondary gun: a diamond cost at level 0,
    /// a money cost after that, the next level at id + 1, and no effect at the maximum level.
    /// </summary>
    public void AddSceGunLevel(int roleId = -1)
    {
        if (roleId == -1)
        {
            roleId = player.playerRoleId;
        }
        RoleBase roleBase = roleDic[roleId];
        Gun gun = GunManager.getInstance().GetGunById(roleBase.RoleSceGunId);
        int max = GunManager.getInstance().GetGunMaxLevel(gun.GunType); //最大等级
        if (gun.GunLevel >= max)
        { //大于最大等级不执行
            return;
        }
        if (gun.GunLevel == 0)
        {
            CutPlayerMond((int)gun.GunLevelValue);
        }
        else
        {
            CutPlayerMoney((int)gun.GunLevelValue);
        }
        gun = GunManager.getInstance().GetGunById(gun.GunId + 1);
        SetRoleSceGunId(gun.GunId, roleId);
    }

    /// <summary>
    /// -1 selects the current role, and the role's stored HpId is resolved through HpBaseManager.
    /// </summary>
    public HpBase GetHpBase(int roleId = -1)
    {
        if (roleId == -1)
        {
            roleId = player.playerRoleId;
        }
        RoleBase roleBase = roleDic[roleId];
        return HpBaseManager.getInstance().GetHpBaseById(roleBase.RoleHpId);
    }
    /// <summary>
    /// Follows the same upgrade pattern for HP: a diamond cost at level 0, a money cost otherwise,
    /// the next record at HpId + 1, and no effect at the maximum level.
    /// </summary>
    public void AddHpLevel(int roleId = -1)
    {
        if (roleId == -1)
        {
            roleId = player.playerRoleId;
        }
        HpBase hpBase = HpBaseManager.getInstance().GetHpBaseById(roleDic[roleId].RoleHpId);

        int max = HpBaseManager.getInstance().GetHpMaxLevel(hpBase.HpType);

        if (hpBase.HpLevel >= max)
        {
            return;
        }
        if (hpBase.HpLevel == 0)
        {
            CutPlayerMond((int)hpBase.HpLevelValue);
        }
        else
        {
            CutPlayerMoney((int)hpBase.HpLevelValue);
        }

        hpBase = HpBaseManager.getInstance().GetHpBaseById(hpBase.HpId + 1);
        SetRoleHpId(hpBase.HpId, roleId);
    }
    //道具相关所有
    public List<PlayerProp> GetPlayerPropList()
    {
        // Returns the live list; entry changes are saved only by ChangePlayerPropList or another
        // record call.
        return playerPropJson.playerPropList;
    }

    /// <summary>
    /// Upgrades the entry at index by charging the current level's PropLevelValue in money and
    /// moving its PropId to id + 1. At the type's maximum level, nothing is charged or saved. An
    /// index out of range throws.
    /// </summary>
    public void ChangePlayerPropList(int index)
    {
        int id = playerPropJson.playerPropList[index].PropId;
        Prop pb = PropManager.getInstance().GetPropById(id);

        int max = PropManager.getInstance().GetPropMaxLevel(pb.PropType);
        if (pb.PropLevel < max)
        {
            CutPlayerMoney((int)pb.PropLevelValue);
            playerPropJson.playerPropList[index].PropId += 1;
            RecordPlayerInfoProp(playerPropJson);
        }
    }
    private PlayerPropJson playerPropJson;
    void GetPropData()
    {//玩家道具
        StreamFile.ReadPlayerInfoProp(this, (string str) =>
        {
            // The new object survives only in the null branch, where PropManager supplies the
            // starting list. The JSON branch replaces it.
            playerPropJson = new PlayerPropJson();
            if (str == null)
            {
                playerPropJson.playerPropList = PropManager.getInstance().GetPlayerPropList();
                RecordPlayerInfoProp(playerPropJson);
            }
            else
            {
                playerPropJson = JsonUtility.FromJson<PlayerPropJson>(str);
            }
        }
        );
    }
    void RecordPlayerInfoProp(PlayerPropJson json)
    {
        StreamFile.RecordPlayerInfoProp(json);
    }

    private PlayerFlyGunJson playerFlyGunJson;
    /// <summary>
    /// Mirrors GetPropData. A null string takes FlyGunManager's starting list and saves it.
    /// </summary>
    void GetFlyGunData()
    {//金鞋道具相关
        StreamFile.ReadPlayerInfoFlyGun(this, (string str) =>
        {
            playerFlyGunJson = new PlayerFlyGunJson();
            if (str == null)
            {
                playerFlyGunJson.playerFlyGunList = FlyGunManager.getInstance().GetPlayerFlyGunList();
                RecordPlayerInfoFlyGun(playerFlyGunJson);
            }
            else
            {
                playerFlyGunJson = JsonUtility.FromJson<PlayerFlyGunJson>(str);
            }
        }
        );
    }

    public List<PlayerFlyGun> GetPlayerFlyGunList()
    {
        return playerFlyGunJson.playerFlyGunList;
    }

    /// <summary>
    /// Returns the live entry matched by GunId, or null when no entry matches.
    /// </summary>
    public PlayerFlyGun GetPlayerFlyGun(int id)
    {
        for (int i = 0; i < playerFlyGunJson.playerFlyGunList.Count; i++)
        {
            PlayerFlyGun pfg = playerFlyGunJson.playerFlyGunList[i];
            if (pfg.GunId == id)
            {
                return pfg;
            }
        }
        return null;
    }

    /// <summary>
    /// Follows the same upgrade rule as ChangePlayerPropList, using the FlyGun config and its
    /// GunLevelValue as the money cost.
    /// </summary>
    public void ChangePlayerFlyGunList(int index)
    {
        int id = playerFlyGunJson.playerFlyGunList[index].GunId;
        FlyGun fg = FlyGunManager.getInstance().GetFlyGunById(id);

        int max = FlyGunManager.getInstance().GetFlyGunMaxLevel(fg.GunType);
        if (fg.GunLevel < max)
        {
            CutPlayerMoney((int)fg.GunLevelValue);
            playerFlyGunJson.playerFlyGunList[index].GunId += 1;
            RecordPlayerInfoFlyGun(playerFlyGunJson);
        }
    }

    /// <summary>
    /// Raises the entry's GunMaxLevel by 5, capped at the type maximum. For example, 8 with a
    /// maximum of 10 becomes 13 and is then capped to 10. It marks GunPick as 1, takes 50 chips
    /// without a balance check and increments playerFlyBoxId. Both files are then saved.
    /// </summary>
    public void RecordPlayerFlyGunMaxLevel(int index)
    {
        int id = playerFlyGunJson.playerFlyGunList[index].GunId;
        FlyGun fg = FlyGunManager.getInstance().GetFlyGunById(id);

        int max = FlyGunManager.getInstance().GetFlyGunMaxLevel(fg.GunType);
        playerFlyGunJson.playerFlyGunList[index].GunMaxLevel += 5;
        playerFlyGunJson.playerFlyGunList[index].GunMaxLevel = playerFlyGunJson.playerFlyGunList[index].GunMaxLevel < max ? playerFlyGunJson.playerFlyGunList[index].GunMaxLevel : max;

        playerFlyGunJson.playerFlyGunList[index].GunPick = 1;
        player.playerChip -= 50;

        // A playerFlyGunId of 0 counts as no gun selected, so the first gun handled here becomes
        // the selected one.
        if (player.playerFlyGunId == 0)
        {
            player.playerFlyGunId = id;
        }
        player.playerFlyBoxId += 1;
        RecordPlayerData();
        RecordPlayerInfoFlyGun(playerFlyGunJson);
    }

    void RecordPlayerInfoFlyGun(PlayerFlyGunJson json)
    {
        StreamFile.RecordPlayerInfoFlyGun(json);
    }
    ///任务相关
    private PlayerTaskImJson playerTaskImJson;
    private PlayerTaskOmJson playerTaskOmJson;
    private PlayerMainTaskJson playerMainTaskJson;
    /// <summary>
    /// Issues three independent reads. In each, a null string takes TaskManager's starting list and
    /// saves it.
    /// </summary>
    void GetTaskData()
    {//任务相关
        StreamFile.ReadPlayerInfoTaskIm(this, (string str) =>
        {
            playerTaskImJson = new PlayerTaskImJson();
            if (str == null)
            {
                playerTaskImJson.playerTaskImList = TaskManager.getInstance().GetPlayerTaskImList();
                RecordPlayerInfoTaskIm(playerTaskImJson);
            }
            else
            {
                playerTaskImJson = JsonUtility.FromJson<PlayerTaskImJson>(str);
            }
        }
        );

        //OM
        StreamFile.ReadPlayerInfoTaskOm(this, (string str) =>
        {
            playerTaskOmJson = new PlayerTaskOmJson();
            if (str == null)
            {
                playerTaskOmJson.playerTaskOmList = TaskManager.getInstance().GetPlayerTaskOmList();
                RecordPlayerInfoTaskOm(playerTaskOmJson);
            }
            else
            {
                playerTaskOmJson = JsonUtility.FromJson<PlayerTaskOmJson>(str);
            }
        }
        );

        //main
        StreamFile.ReadPlayerInfoMainTask(this, (string str) =>
        {
            playerMainTaskJson = new PlayerMainTaskJson();
            if (str == null)
            {
                playerMainTaskJson.playerMainTaskList = TaskManager.getInstance().GetPlayerMainTaskList();
                // The main-task id is 1-based; GetPlayerMainTask reads list index id - 1.
                playerMainTaskJson.id = 1;
                RecordPlayerInfoMainTask();
            }
            else
            {
                playerMainTaskJson = JsonUtility.FromJson<PlayerMainTaskJson>(str);
            }
        }
        );
    }
    //  IM////
    public void ResetTaskIm()
    {
        // Clears the start time, progress count and finished flag of every entry, then saves once.
        for (int i = 0; i < playerTaskImJson.playerTaskImList.Count; i++)
        {
            playerTaskImJson.playerTaskImList[i].beginTime = 0;
            playerTaskImJson.playerTaskImList[i].num = 0;
            playerTaskImJson.playerTaskImList[i].isFinish = 0;
        }
        RecordPlayerInfoTaskIm(playerTaskImJson);
    }

    ///获取当前已经解锁的任务id
    public int GetPlayerTaskImId()
    {
        // 259200 is 3 × 86400, which matches the three-day label when ConvertDateTimeLong counts
        // seconds. The walk assumes the list is grouped by type in id order.
        long _time = 259200;//3天
        DateTime time = System.DateTime.Now;
        long now = Utils.ConvertDateTimeLong(time);
        int lastTaskId = 0;
        int lastTaskType = 1;
        for (int i = 0; i < playerTaskImJson.playerTaskImList.Count; i++)
        {
            PlayerTaskIm taskIm = playerTaskImJson.playerTaskImList[i];
            // On the first entry of a new type after a finished task, the walk stays on that
            // finished task while its group started less than three days ago. For example, with
            // group 1 (ids 1–3) finished one day ago, reaching id 4 returns 3.
            if (lastTaskType != taskIm.type && lastTaskId != 0)
            { //判断当前的任务类型是否 是最后的任务
                PlayerTaskIm taskImLast = GetPlayerTaskImById(lastTaskId);
                if (taskImLast.beginTime != 0 && now - taskImLast.beginTime < _time)
                { //如果最后的任务大于3天  当遍历到 i+1的任务类型不同时 超过了最后任务三天,
                    return lastTaskId;
                }
            }
            lastTaskType = taskIm.type;
            if (playerTaskImJson.playerTaskImList[i].isFinish != 1)
            {   //任务没有完成
                // For the first unfinished entry, if its group started three or more days ago,
                // GetTaskImNext moves to the next group, marking and stamping entries. Otherwise,
                // RecordFirstTaskIm starts the group's clock if it is unset, and this id is
                // returned.
                if (taskIm.beginTime != 0 && now - taskIm.beginTime >= _time)
                {
                    TaskIm ti = GetTaskImNext(taskIm.id);
                    if (ti != null)
                    {
                        return ti.TaskId;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    RecordFirstTaskIm(taskIm);
                    return taskIm.id;
                }
            }
            else
            {//已经完成
                if (lastTaskId < taskIm.id)
                {
                    lastTaskId = taskIm.id;
                }
            }
        }
        // Reached when every entry is finished. Comparing the id with the list count treats ids as
        // running from 1 to Count.
        if (lastTaskId < playerTaskImJson.playerTaskImList.Count)
        {//当最后一个任务不是总的最后任务时
            PlayerTaskIm taskImLast = GetPlayerTaskImById(lastTaskId);
            if (taskImLast.beginTime != 0 && now - taskImLast.beginTime >= _time)
            { //如果最后一个任务已经过去三天
                TaskIm ti = GetTaskImNext(taskImLast.id);
                if (ti != null)
                {
                    return ti.TaskId;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return lastTaskId;
            }
        }
        return 0;
    }

    /// <summary>
    /// Walks the list exactly as GetPlayerTaskImId does and returns true only where that method
    /// would advance through GetTaskImNext with a result. It makes the same changes: starting group
    /// clocks and advancing groups.
    /// </summary>
    public bool GetPlayerTaskImNextId()
    {
        long _time = 259200;//3天
        DateTime time = System.DateTime.Now;
        long now = Utils.ConvertDateTimeLong(time);
        int lastTaskId = 0;
        int lastTaskType = 1;
        for (int i = 0; i < playerTaskImJson.playerTaskImList.Count; i++)
        {
            PlayerTaskIm taskIm = playerTaskImJson.playerTaskImList[i];
            if (lastTaskType != taskIm.type && lastTaskId != 0)
            { //判断当前的任务类型是否 是最后的任务
                PlayerTaskIm taskImLast = GetPlayerTaskImById(lastTaskId);
                if (taskImLast.beginTime != 0 && now - taskImLast.beginTime < _time)
                { //如果最后的任务大于3天  当遍历到 i+1的任务类型不同时 超过了最后任务三天,
                    return false;
                }
            }
            lastTaskType = taskIm.type;
            if (playerTaskImJson.playerTaskImList[i].isFinish != 1)
            {   //任务没有完成
                if (taskIm.beginTime != 0 && now - taskIm.beginTime >= _time)
                {
                    TaskIm ti = GetTaskImNext(taskIm.id);
                    if (ti != null)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    RecordFirstTaskIm(taskIm);
                    return false;
                }
            }
            else
            {//已经完成
                if (lastTaskId < taskIm.id)
                {
                    lastTaskId = taskIm.id;
                }
            }
        }
        if (lastTaskId < playerTaskImJson.playerTaskImList.Count)
        {//当最后一个任务不是总的最后任务时
            PlayerTaskIm taskImLast = GetPlayerTaskImById(lastTaskId);
            if (taskImLast.beginTime != 0 && now - taskImLast.beginTime >= _time)
            { //如果最后一个任务已经过去三天
                TaskIm ti = GetTaskImNext(taskImLast.id);
                if (ti != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    /// <summary>
    ///  获取下一组task
    /// </summary>
    private TaskIm GetTaskImNext(int id)
    {
        // Looks up the first config task of the next type. When none exists, the player list is
        // replaced with TaskManager's fresh list and type 1 starts again.
        DateTime time = System.DateTime.Now;
        long now = Utils.ConvertDateTimeLong(time);
        TaskIm currTa = TaskManager.getInstance().GetTaskImById(id);
        TaskIm taskIm = TaskManager.getInstance().GetTaskImByType(currTa.TaskType + 1);
        if (taskIm == null)
        {
            playerTaskImJson.playerTaskImList.Clear();
            playerTaskImJson.playerTaskImList = TaskManager.getInstance().GetPlayerTaskImList();
            taskIm = TaskManager.getInstance().GetTaskImByType(1);
        }
        // Every entry with an id below the new task's id is marked finished, and every entry of
        // the new type gets the current time as its start. The list is then saved.
        for (int i = 0; i < playerTaskImJson.playerTaskImList.Count; i++)
        {
            PlayerTaskIm pt = playerTaskImJson.playerTaskImList[i];
            if (pt.id < taskIm.TaskId)
            {
                pt.isFinish = 1;
            }
            if (pt.type == taskIm.TaskType)
            {
                pt.beginTime = now;
            }
        }
        RecordPlayerInfoTaskIm();
        return taskIm;
    }
    ///当计算完该任务计算最后计算 如果为开始任务 记录开始时间
    private void RecordFirstTaskIm(PlayerTaskIm im)
    {
        // An already-started group is left alone, so its three-day window is not restarted.
        // Otherwise, every entry of the same type gets the same start time.
        if (im.beginTime != 0)
        {
            return;
        }
        DateTime time = System.DateTime.Now;
        long now = Utils.ConvertDateTimeLong(time);
        for (int i = 0; i < playerTaskImJson.playerTaskImList.Count; i++)
        {
            PlayerTaskIm pt = playerTaskImJson.playerTaskImList[i];
            if (pt.type != im.type)
            {
                continue;
            }
            if (pt.type == im.type)
            {
                pt.beginTime = now;
            }
        }
        RecordPlayerInfoTaskIm();
    }

    /// <summary>
    /// Linear search by id, returning the live entry or null.
    /// </summary>
    public PlayerTaskIm GetPlayerTaskImById(int id)
    {
        for (int i = 0; i < playerTaskImJson.playerTaskImList.Count; i++)
        {
            PlayerTaskIm pm = playerTaskImJson.playerTaskImList[i];
            if (pm.id == id)
            {
                return pm;
            }
        }
        return null;
    }

    public void RecordPlayerInfoTaskIm()
    {
        RecordPlayerInfoTaskIm(playerTaskImJson);
    }
    void RecordPlayerInfoTaskIm(PlayerTaskImJson json)
    {
        StreamFile.RecordPlayerInfoTaskIm(json);
    }
    /////OM
    public PlayerTaskOm GetPlayerTaskOmById(int id)
    {//为了保证优化加了不必要的嵌套 最好的是在service里面写 为了保存方便  跨类修改localdata;
        for (int i = 0; i < playerTaskOmJson.playerTaskOmList.Count; i++)
        {
            PlayerTaskOm pm = playerTaskOmJson.playerTaskOmList[i];
            if (pm.id == id)
            {
                return pm;
            }
        }
        return null;
    }

    /// <summary>
    /// Entries in state 2 or 3 are always kept. State-1 entries are kept unless three hours have
    /// passed, in which case RecordTaskOmTimeOut resets them to 0. State-0 entries are not kept.
    /// </summary>
    public List<PlayerTaskOm> GetPlayerTaskOmId()
    {
        List<PlayerTaskOm> result = new List<PlayerTaskOm>(); //返回需要的任务om
        for (int i = 0; i < playerTaskOmJson.playerTaskOmList.Count; i++)
        {
            PlayerTaskOm pt = playerTaskOmJson.playerTaskOmList[i];
            if (pt.isFinish == 3 || pt.isFinish == 2)
            {
                result.Add(pt);
                continue;
            }
            if (pt.isFinish == 1)
            {
                if (!RecordTaskOmTimeOut(pt))
                {
                    result.Add(pt);
                }
            }
        }
        // Only fills the result up to three; if more than three already qualify, all of them are
        // returned. Filling needs at least three distinct TaskGroup values in the config to
        // finish.
        while (true)
        {
            if (result.Count >= 3)
            {
                break;
            }
            RandTaskOm(result);
        }
        for (int i = 0; i < result.Count; i++)
        {
            PlayerTaskOm ptm = result[i];
            // Only the entries just drawn by RandTaskOm can still be in state 0, and they are set
            // to 3 before the single save.
            if (ptm.isFinish == 0)
            {
                ptm.isFinish = 3;
            }
        }
        RecordPlayerInfoTaskOm();
        return result;
    }

    private void RandTaskOm(List<PlayerTaskOm> oming)
    {
        List<TaskOm> omlist = TaskManager.getInstance().GetTaskOmList();
        // Random.Range with int arguments excludes its upper bound, so this draws ids 1 to Count
        // inclusive, which treats the config ids as 1 to Count.
        int rand = UnityEngine.Random.Range(1, omlist.Count + 1);
        Debug.Log("omingcount=======" + oming.Count);
        Debug.Log(
            "count===" + omlist.Count + "omid ===== " + rand
        );
        TaskOm om = TaskManager.getInstance().GetTaskOmById(rand);
        bool hasHave = false;
        for (int i = 0; i < oming.Count; i++)
        {
            Debug.Log("id====" + oming[i].id);
            TaskOm omin = TaskManager.getInstance().GetTaskOmById(oming[i].id);
            // A draw is rejected when it repeats an id or a TaskGroup already in the list. The
            // method then calls itself to draw again.
            if (omin.TaskId == om.TaskId || omin.TaskGroup == om.TaskGroup)
            {
                hasHave = true;
                break;
            }
        }
        if (!hasHave)
        {
            oming.Add(GetPlayerTaskOmById(rand));
        }
        else
        {
            RandTaskOm(oming);
        }
    }

    /// <summary>
    /// Draws the same way as RandTaskOm, but checks the draw only against player entries in state
    /// 3. It marks the accepted entry 3 and saves, and retries recursively on a clash.
    /// </summary>
    public PlayerTaskOm GetRandPlayerTaskOm()
    {
        List<TaskOm> omlist = TaskManager.getInstance().GetTaskOmList();
        int rand = UnityEngine.Random.Range(1, omlist.Count + 1);
        TaskOm om = TaskManager.getInstance().GetTaskOmById(rand);
        bool hasHave = false;
        for (int i = 0; i < playerTaskOmJson.playerTaskOmList.Count; i++)
        {
            PlayerTaskOm pt = playerTaskOmJson.playerTaskOmList[i];
            TaskOm ptTask = TaskManager.getInstance().GetTaskOmById(pt.id);
            if (pt.isFinish == 3)
            {
                if (ptTask.TaskId == om.TaskId || ptTask.TaskGroup == om.TaskGroup)
                {
                    hasHave = true;
                    break;
                }
            }
        }
        if (!hasHave)
        {
            PlayerTaskOm pm = GetPlayerTaskOmById(rand);
            pm.isFinish = 3;
            RecordPlayerInfoTaskOm();
            return pm;
        }
        return GetRandPlayerTaskOm();
    }

    ///超时记录
    private bool RecordTaskOmTimeOut(PlayerTaskOm pOm)
    {
        // 3600 × 3 = 10800, which matches the three-hour label in the same units. Reaching it
        // resets the entry to 0, saves and returns true.
        long _time = 3600 * 3;//3个小时
        DateTime _dTime = System.DateTime.Now;
        long now = Utils.ConvertDateTimeLong(_dTime);
        if (now - pOm.beginTime >= _time)
        {
            pOm.isFinish = 0;
            RecordPlayerInfoTaskOm();
            return true;
        }
        return false;
    }
    /////主线任务
    public PlayerMainTask GetPlayerMainTask()
    {
        // The id is 1-based, so id 1 reads index 0. Once AddMainTaskId pushes id past the list
        // count, the indexer throws.
        return playerMainTaskJson.playerMainTaskList[playerMainTaskJson.id - 1];
    }
    public int GetMainTaskId()
    {
        return playerMainTaskJson.id;
    }
    /// <summary>
    /// Increments with no upper bound and saves immediately.
    /// </summary>
    public void AddMainTaskId()
    {
        playerMainTaskJson.id++;
        RecordPlayerInfoMainTask();
    }

    /// <summary>
    /// Saves the live OM list; the task methods above call it after changing entry states.
    /// </summary>
    public void RecordPlayerInfoTaskOm()
    {
        RecordPlayerInfoTaskOm(playerTaskOmJson);
    }
    void RecordPlayerInfoTaskOm(PlayerTaskOmJson json)
    {
        StreamFile.RecordPlayerInfoTaskOm(json);
    }

    public void RecordPlayerInfoMainTask()
    {
        RecordPlayerInfoMainTask(playerMainTaskJson);
    }
    void RecordPlayerInfoMainTask(PlayerMainTaskJson json)
    {
        StreamFile.RecordPlayerInfoMainTask(json);
    }
}
