using UnityEngine;

/// <summary>
/// Bullet record filled from configuration data.
/// </summary>
[System.Serializable]
public class BulletBase
{
    public int BulletId;
}
