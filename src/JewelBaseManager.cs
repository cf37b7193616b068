/*
 * Loads the jewel table at Awake through StreamFile and serves lookups. GetJewelBaseById calls
 * ReadJewelBase first, which does nothing once the list exists. Until the callback has run, the
 * list is an empty placeholder, so lookups return null and GetJewelBaseListCount returns 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JewelBaseManager : MonoBehaviour
{
    List<JewelBase> JewelBaseList;
    static JewelBaseManager instance = null;

    public static JewelBaseManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(JewelBaseManager)) as JewelBaseManager;
        }
        return instance;
    }

    private void Awake()
    {
        instance = null;
        instance = GetComponent<JewelBaseManager>();
        ReadJewelBase();
    }

    private void ReadJewelBase()
    {
        if (JewelBaseList == null)
        {
            JewelBaseList = new List<JewelBase>();
            StreamFile.ReadJewelBaseJson(this, s =>
            {
                JewelBaseJson json = UnityEngine.JsonUtility.FromJson<JewelBaseJson>(s);
                JewelBaseList = json.JewelBaseList;
            });
        }

    }
    /// <summary>
    /// Returns the first jewel with the id, or null.
    /// </summary>
    public JewelBase GetJewelBaseById(int id)
    {
        ReadJewelBase();
        for (int i = 0; i < JewelBaseList.Count; i++)
        {
            if (JewelBaseList[i].JewelId == id)
            {
                return JewelBaseList[i];
            }
        }
        return null;
    }

    public int GetJewelBaseListCount()
    {
        return JewelBaseList.Count;
    }
}
