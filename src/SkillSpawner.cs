/*
 * Loads the current role's two skills during Awake and stores each skill's bonus in a float field
 * chosen by SkillType. Each SkillAdd string is parsed as a float and passed to Add, which maps
 * types 1 to 11 onto eleven fields exposed through Get-Set properties. Since only two skills are
 * read, at most two fields are set by Init, and the rest stay 0 unless other code writes them.
 */
using UnityEngine;

/// <summary>
/// 技能施放。
/// </summary>
public class SkillSpawner : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static SkillSpawner spawn;

    float addMoney;
    float addIntegral;
    float addMainGunLevel;
    float addExp;
    float addQingTianZhu;
    float addGunHurt;
    float addMainGunHurt;
    float addSecGunHurt;
    float addCitie;
    float addWudi;
    float addBianxing;

    private void Awake()
    {
        spawn = this;
        // Init runs in Awake, so the bonuses exist before any Start, but PlayerInfo and
        // SkillManager must already be usable at that point.
        Init();
    }

    // Use this for initialization
    void Start()
    {

    }

    void Init() 
    {
        // 加载技能
        Skill skill = SkillManager.getInstance().GetSkillById(PlayerInfo.Info.GetRoleBase(-1).RoleOSkillId);
        string str1 = skill.SkillAdd;
        // Substring(0, Length) yields the whole string, so the full SkillAdd text is parsed.
        string str1Excluded = str1.Substring(0, str1.Length);
        // The invariant culture makes "0.15" parse with a dot on any device locale; an empty or
        // non-numeric string throws FormatException.
        float skillAdd = float.Parse(str1Excluded, System.Globalization.CultureInfo.InvariantCulture);
        Add(skill.SkillType, skillAdd);

        Skill skill2 = SkillManager.getInstance().GetSkillById(PlayerInfo.Info.GetRoleBase(-1).RoleSSkillId);
        string str2 = skill2.SkillAdd;
        string str2Excluded = str2.Substring(0, str2.Length);
        float skill2Add = float.Parse(str2Excluded, System.Globalization.CultureInfo.InvariantCulture);
        // If both skills share a SkillType, this second call overwrites the first value instead of
        // adding to it.
        Add(skill2.SkillType, skill2Add);

    }

    /// <summary>
    /// Assigns rather than accumulates, and any type outside 1 to 11, such as 0 or 12, is ignored.
    /// </summary>
    void Add(int type, float num) 
    {
        if (type == 2)
        {// 加钱
            _AddMoney = num;
        }
        else if (type == 1)
        {// 加积分
            _AddIntegral = num;
        }
        else if (type == 4)
        {//增加主炮等级
            _AddMainGunLevel = num;
        }
        else if (type == 3)
        {//增加经验
            _AddExp = num;
        }
        else if (type == 5)
        {//增加清天柱
            _AddQingTianZhu = num;
        }
        else if (type == 6)
        {//增加全局主副炮伤害
            _AddGunHurt = num;
        }
        else if (type == 7)
        {//增加主炮伤害
            _AddMainGunHurt = num;
        }
        else if (type == 8)
        {//增加副炮伤害
            _AddSecGunHurt = num;
        }
        else if (type == 9)
        {//增加磁铁时间
            _AddCitie = num;
        }
        else if (type == 10)
        {//增加无敌时间
            _AddWudi = num;
        }
        else if (type == 11)
        {//增加变形时间
            _AddBianxing = num;
        }

    }

    #region Get - Set

    /// <summary>
    /// The public setters let other code replace a bonus after Init, and readers receive the value
    /// exactly as parsed with no scaling.
    /// </summary>
    public float _AddMoney
    {
        get
        {
            return addMoney;
        }
        set
        {
            addMoney = value;
        }
    }

    public float _AddIntegral
    {
        get
        {
            return addIntegral;
        }
        set
        {
            addIntegral = value;
        }
    }

    public float _AddMainGunLevel
    {
        get
        {
            return addMainGunLevel;
        }
        set
        {
            addMainGunLevel = value;
        }
    }

    public float _AddExp
    {
        get
        {
            return addExp;
        }
        set
        {
            addExp = value;
        }
    }

    public float _AddQingTianZhu
    {
        get
        {
            return addQingTianZhu;
        }
        set
        {
            addQingTianZhu = value;
        }
    }

    public float _AddGunHurt
    {
        get
        {
            return addGunHurt;
        }
        set
        {
            addGunHurt = value;
        }
    }

    public float _AddMainGunHurt
    {
        get
        {
            return addMainGunHurt;
        }
        set
        {
            addMainGunHurt = value;
        }
    }

    public float _AddSecGunHurt
    {
        get
        {
            return addSecGunHurt;
        }
        set
        {
            addSecGunHurt = value;
        }
    }

    public float _AddCitie
    {
        get
        {
            return addCitie;
        }
        set
        {
            addCitie = value;
        }
    }

    public float _AddWudi
    {
        get
        {
            return addWudi;
        }
        set
        {
            addWudi = value;
        }
    }

    public float _AddBianxing
    {
        get
        {
            return addBianxing;
        }
        set
        {
            addBianxing = value;
        }
    }

    #endregion
}
