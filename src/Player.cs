using UnityEngine;

/// <summary>
/// The player's save record (player.json). The two time fields are 64-bit to hold large time
/// values.
/// </summary>
[System.Serializable]
public class Player
{
    public string playerName;
    public int playerIcon;
    public int playerLevel;
    public int playerLastLevel;
    public int playerExp;
    public int playerAllExp;
    public int playerPoint;
    public int playerLastPoint;
    public int playerMaxIntegral;
    public int playerMoney;
    public int playerMond;
    public int playerChip;
    public int playerPhy;
    public int playerMaxPhy;
    public long playerPhyTime;
    public long phyTime;
    public int playerRoleId;
    public int playerFlyGunId;
    public int playerFlyBoxId;
    public int playerMakeGuide;
    public int isOpenTaskOm;
    public int isOpenTaskIm;
    public int isMusic;
    public int isSound;
}
