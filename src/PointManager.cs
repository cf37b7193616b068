/*
 * Loads the point table at Awake into a dictionary keyed by PointId. GetPointById indexes that
 * dictionary directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointManager : MonoBehaviour
{

    static PointManager instance = null;
    Dictionary<int, Point> PointDic;

    public static PointManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(PointManager)) as PointManager;
        }
        return instance;
    }
    private void Awake()
    {
        instance = null;
        instance = GetComponent<PointManager>();
        ReadPoint();
    }
    void ReadPoint()
    {
        if (PointDic == null)
        {
            PointDic = new Dictionary<int, Point>();
            // Dictionary.Add throws on a repeated PointId, so each id must appear once in the
            // JSON.
            StreamFile.ReadPointJson(this, s =>
            {
                PointJson json = JsonUtility.FromJson<PointJson>(s);
                for (int i = 0; i < json.PointList.Count; i++)
                {
                    PointDic.Add(json.PointList[i].PointId, json.PointList[i]);
                }
            });
        }
        
    }
   
    public Point GetPointById(int id)
    {
        ReadPoint();
        // The indexer throws KeyNotFoundException for an unknown id, including any call made
        // before the table is filled.
        return PointDic[id];
    }
}
