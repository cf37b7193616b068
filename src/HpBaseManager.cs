/*
 * Loads the HP table at Awake through StreamFile and serves lookups by id and by type.
 * GetHpBaseById calls ReadHpBase first, which does nothing once the list exists. GetHpMaxLevel
 * returns the highest HpLevel of a type, or 0 when none match. The private test method reads the
 * same table straight from disk instead.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class HpBaseManager : MonoBehaviour
{
    List<HpBase> HpBaseList;
    static HpBaseManager instance = null;

    public static HpBaseManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(HpBaseManager)) as HpBaseManager;
        }
        return instance;
    }

    private void Awake()
    {
        instance = null;
        instance = GetComponent<HpBaseManager>();
        ReadHpBase();
    }

    private void ReadHpBase()
    {
        if (HpBaseList == null)
        {
            HpBaseList = new List<HpBase>();
            StreamFile.ReadHpBaseJson(this, s =>
            {
                HpBaseJson json = UnityEngine.JsonUtility.FromJson<HpBaseJson>(s);
                HpBaseList = json.HpBaseList;
            });
        }
    }

    /// <summary>
    /// Reads HpBaseList.json from the Android folder under streaming assets and runs the text
    /// through StreamFile.StringReplace before parsing. It replaces the whole list when the file
    /// exists, and otherwise only logs a warning and leaves the list unchanged.
    /// </summary>
    private void test()
    {
        string filePath = Application.streamingAssetsPath + "/Android/HpBaseList.json";
        if (File.Exists(filePath))
        {
            StreamReader sr = File.OpenText(filePath);
            string jsonString = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();

            HpBaseJson json = UnityEngine.JsonUtility.FromJson<HpBaseJson>(StreamFile.StringReplace(jsonString));
            HpBaseList = json.HpBaseList;
        }
        else
        {
            Debug.LogWarning("No find files");
        }
    }

    public HpBase GetHpBaseById(int id)
    {
        ReadHpBase();
        for (int i = 0; i < HpBaseList.Count; i++)
        {
            if (HpBaseList[i].HpId == id)
            {
                return HpBaseList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Levels 2, 5 and 4 of the type give 5; no match gives 0.
    /// </summary>
    public int GetHpMaxLevel(int type)
    {
        int level = 0;
        for (int i = 0; i < HpBaseList.Count; i++)
        {
            if (HpBaseList[i].HpType != type)
                continue;
            if (HpBaseList[i].HpLevel > level)
            {
                level = HpBaseList[i].HpLevel;
            }
        }
        return level;
    }
}
