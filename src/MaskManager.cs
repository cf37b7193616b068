/*
 * Loads the mask table at Awake and returns the masks of a requested type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaskManager : MonoBehaviour
{

    static MaskManager instance = null;
    private MaskJson maskJson;

    public static MaskManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(MaskManager)) as MaskManager;
        }
        return instance;
    }
    private void Awake()
    {
        instance = null;
        instance = GetComponent<MaskManager>();
        ReadMask();
    }
    /// <summary>
    /// Does nothing once loaded; maskJson stays null until the StreamFile callback parses the JSON.
    /// </summary>
    void ReadMask()
    {
        if (maskJson == null)
        {
            StreamFile.ReadMask(this,
            s =>
            {
                maskJson = JsonUtility.FromJson<MaskJson>(s);
            });
        }

    }

    /// <summary>
    /// Builds a new list on each call, holding the table's own Mask objects of the given type in
    /// table order. It dereferences maskJson, so the table must be loaded first.
    /// </summary>
    public List<Mask> GetMaskListByType(int type)
    {
        List<Mask> maskList = new List<Mask>();
        for (int i = 0; i < maskJson.MaskList.Count; i++)
        {
            if (maskJson.MaskList[i].Type == type)
            {
                maskList.Add(maskJson.MaskList[i]);
            }
        }
        return maskList;
    }

}
