using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wrapper needed because JsonUtility cannot parse a top-level array.
/// </summary>
[Serializable]
public class FlyGunJson
{
    public List<FlyGun> FlyGunList;
}
[Serializable]
public class PlayerFlyGunJson
{
    public List<PlayerFlyGun> playerFlyGunList;
}

/// <summary>
/// Drone gun record. The inherited Gun fields are serialized as well.
/// </summary>
[System.Serializable]
public class FlyGun : Gun {

    public string GunName;
    public int GunMaxLevel;
    public int BulletCol;
    public int BulletNum;
    public string BulletDesc;

    public FlyGun() { }

    /// <summary>
    /// Copies the Gun fields through the base constructor, then the drone's own.
    /// </summary>
    public FlyGun(FlyGun f) : base(f)
    {
        this.GunName = f.GunName;
        this.GunMaxLevel = f.GunMaxLevel;
        this.BulletCol = f.BulletCol;
        this.BulletNum = f.BulletNum;
        this.BulletDesc = f.BulletDesc;
    }
}
