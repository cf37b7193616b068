using UnityEngine;

/// <summary>
/// Enemy turret gun record. The inherited Gun fields are serialized as well.
/// </summary>
[System.Serializable]
public class NpcGun : Gun
{
    public int BulletNum;

}
