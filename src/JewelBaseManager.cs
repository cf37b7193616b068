using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JewelBaseManager : MonoBehaviour
{
    List<JewelBase> JewelBaselList;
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

    /// <summary>
    /// The list starts empty and is replaced once the callback parses the file.
    /// </summary>
    private void ReadJewelBase()
    {
        if (JewelBaselList == null)
        {
            JewelBaselList = new List<JewelBase>();
            StreamFile.ReadJewelBaseJson(this, s =>
            {
                var jsonString = s;
                JewelBaseJson json = UnityEngine.JsonUtility.FromJson<JewelBaseJson>(jsonString);
                JewelBaselList = json.JewelBaseList;
            });
        }

    }
    public JewelBase GetJewelBaseById(int id)
    {
        ReadJewelBase();
        for (int i = 0; i < JewelBaselList.Count; i++)
        {
            if (JewelBaselList[i].JewelId == id)
            {
                return JewelBaselList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns 0 until the table has loaded.
    /// </summary>
    public int GetJewelBsseListCount()
    {
        return JewelBaselList.Count;
    }
}
