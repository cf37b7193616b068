/*
 * Serializable prop definition record with a copying constructor.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Prop {

    public int PropId;
    public int PropType;
    public string PropName;
    public int PropLevelType;
    public int PropLevel;
    public float PropLevelValue;
    public string PropImageName;
    public string PropNum;
    public string PropDesc;
    public string PropAdd;
    public Prop() { }

    /// <summary>
    /// Copies each field into a new object, so changing the copy leaves p unchanged.
    /// </summary>
    public Prop(Prop p)
    {
        this.PropId = p.PropId;
        this.PropType = p.PropType;
        this.PropName = p.PropName;
        this.PropLevelType = p.PropLevelType;
        this.PropLevel = p.PropLevel;
        this.PropLevelValue = p.PropLevelValue;
        this.PropImageName = p.PropImageName;
        this.PropNum = p.PropNum;
        this.PropDesc = p.PropDesc;
        this.PropAdd = p.PropAdd;
    }
}
