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
