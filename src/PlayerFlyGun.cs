using UnityEngine;

/// <summary>
/// Saved state of one drone: GunPick is 0 while locked and 1 once obtained.
/// </summary>
[System.Serializable]
public class PlayerFlyGun
{
    public int GunId;
    public int GunPick;
    public int GunMaxLevel;
}
