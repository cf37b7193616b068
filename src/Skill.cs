/*
 * Serializable skill record with id, type and two text fields.
 */
using UnityEngine;

[System.Serializable]
public class Skill {

    public int SkillId;
    public int SkillType;
    public string SkillAdd;
    public string SkillDesc;
    public Skill() { }
}
