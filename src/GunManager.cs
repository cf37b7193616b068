/*
 * Loads the gun table at Awake and serves lookups. GetGunById calls ReadGun first, which does
 * nothing once the list exists, even if it is still the empty placeholder. GetGunMaxLevel scans
 * every record of a type for the highest GunLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GunManager : MonoBehaviour
{
    List<Gun> GunList;
    static GunManager instance = null;

    public static GunManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(GunManager)) as GunManager;
        }
        return instance;
    }

    private void Awake()
    {
        instance = null;
        instance = GetComponent<GunManager>();
        ReadGun();
    }

    private void ReadGun()
    {
        if (GunList == null)
        {
            GunList = new List<Gun>();
            StreamFile.ReadGunJson(this, s =>
            {
                GunJson json = UnityEngine.JsonUtility.FromJson<GunJson>(s);
                GunList = json.GunList;
            });
        }
    }

    public Gun GetGunById(int id)
    {
        ReadGun();
        for (int i = 0; i < GunList.Count; i++)
        {
            if (GunList[i].GunId == id)
            {
                return GunList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Starts from 0, so a type with no records gives 0; levels 1, 3 and 2 give 3.
    /// </summary>
    public int GetGunMaxLevel(int gunType)
    {
        int level = 0;
        for (int i = 0; i < GunList.Count; i++)
        {
            if (GunList[i].GunType != gunType)
                continue;
            if (GunList[i].GunLevel > level)
            {
                level = GunList[i].GunLevel;
            }
        }
        return level;
    }
}
