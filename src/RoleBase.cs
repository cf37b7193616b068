/*
 * Serializable role definition: price, ids for HP, main and secondary guns and two skills, and a
 * player level.
 */
using UnityEngine;

[System.Serializable]
public class RoleBase {

    public int RoleId;	
    public int RoleType;	
    public string RoleName;
    public int RolePriceType;	
    public float RolePriceValue;
    public int RoleHpId;
    public int RoleMainGunId;
    public int RoleSceGunId;
    public int RoleOSkillId;
    public int RoleSSkillId;
    public int PlayerLevel;

    public RoleBase() { }


    /// <summary>
    /// Copies each field into a new RoleBase, so later edits to the copy leave role unchanged.
    /// </summary>
    public RoleBase(RoleBase role)
    {
        this.RoleId = role.RoleId;
        this.RoleType = role.RoleType;
        this.RoleName = role.RoleName;
        this.RolePriceType = role.RolePriceType;
        this.RolePriceValue = role.RolePriceValue;
        this.RoleHpId= role.RoleHpId;
        this.RoleMainGunId = role.RoleMainGunId;
        this.RoleSceGunId = role.RoleSceGunId;
        this.RoleOSkillId = role.RoleOSkillId;
        this.RoleSSkillId = role.RoleSSkillId;
        this.PlayerLevel = role.PlayerLevel;

    }
}
