/*
 * Serializable task progress record with the same fields as PlayerTaskIm.
 */
using UnityEngine;

[System.Serializable]
public class PlayerTaskOm
{
    public int id;
    public int type;
    public System.Int64 beginTime;
    public int num;
    public int isFinish;

}
