using UnityEngine;

/// <summary>
/// Gun record filled from configuration data. FlyGun and NpcGun add their own fields to it.
/// </summary>
[System.Serializable]
public class Gun {

    public int GunId;
    public int GunType;
    public int GunLevel;
    public float GunLevelValue;
    public int GunArms;
    public string GunImageName;
    public string BulletImageName;
    public float BulletCD;
    public float BulletSpeed;
    public float GunAtk;

    public Gun() { }

    /// <summary>
    /// Copies each field, so changes to the copy (GunAtk, GunArms) never reach the shared record.
    /// </summary>
    public Gun(Gun g)
    {
        this.GunId = g.GunId;
        this.GunType = g.GunType;
        this.GunLevel = g.GunLevel;
        this.GunLevelValue = g.GunLevelValue;
        this.GunArms = g.GunArms;
        this.GunImageName = g.GunImageName;
        this.BulletImageName = g.BulletImageName;
        this.BulletCD = g.BulletCD;
        this.BulletSpeed = g.BulletSpeed;
        this.GunAtk = g.GunAtk;
    }
}
