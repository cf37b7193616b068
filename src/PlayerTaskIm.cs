/*
 * Serializable task progress record: id, type, 64-bit start time, count and finish flag.
 */
using UnityEngine;

[System.Serializable]
public class PlayerTaskIm
{
    public int id;
    public int type;
    public System.Int64 beginTime;
    public int num;
    public int isFinish;
}
