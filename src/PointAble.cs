using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current level with its list strings parsed, built by GameController from a Point.
/// </summary>
public class PointAble
{
    public int PointId;
    public string PointName;
    public string PointDesc;
    public int[] PointBg;
    public int[] PointView;
    public float[] PointStage;
    public float[] PointSpeed;
    public List<List<int>> PointGrib;
    public float[] PointGribCd;
    public List<List<int>> PointBomb;
    public float[] PointBombCd;
    public List<List<int>> PointJewel;
    public List<List<int>> PointJewelMay;
    public float[] PointJewelCd;
    public string PointBossName;
    public string PointBossDesc;
    public int PointBossId;
    public float PointBossValue;
    public string PointReward;
}
