using UnityEngine;

/// <summary>
/// Level record filled from configuration data. The list fields are strings such as "1,2" or
/// "12,44#13,42" that Utils parses into PointAble.
/// </summary>
[System.Serializable]
public class Point
{
    public int PointId;
    public string PointName;
    public string PointDesc;
    public string PointBg;
    public string PointView;
    public string PointStage;
    public string PointSpeed;
    public string PointGrib;
    public string PointGribCd;
    public string PointBomb;
    public string PointBombCd;
    public string PointJewel;
    public string PointJewelMay;
    public string PointJewelCd;
    public string PointBossName;
    public string PointBossDesc;
    public int PointBossId;
    public float PointBossValue;
    public string PointReward;
}
