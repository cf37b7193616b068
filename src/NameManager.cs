/*
 * Loads a comma-separated list of names in Start and returns random picks from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NameManager : MonoBehaviour {
    static NameManager instance = null;
    List<string> nameList;

    public static NameManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(NameManager)) as NameManager;
        }
        return instance;
    }
    private void Awake()
    {
        instance = null;
        instance = GetComponent<NameManager>();
    }
    private void Start()
    {
        ReadName();
    }
    void ReadName()
    {
        StreamFile.ReadRankName(this, s =>
        {
            if (s != null)
            {
                nameList = new List<string>(s.Split(','));
            }
        });
    }
    /// <summary>
    /// Returns null until names are loaded. Random.Range with int arguments excludes the upper
    /// bound, so with 3 names the index is 0 to 2. Split keeps empty pieces, so "a,,b" yields an
    /// empty name as one of three.
    /// </summary>
    public string GetRandName()
    {
        if (nameList == null)
        {
            return null;
        }
        return nameList[UnityEngine.Random.Range(0,nameList.Count)];
    }
}
