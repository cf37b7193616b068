/*
 * Loads the drone-gun table at Awake and answers lookups over it. The list starts empty, so calls
 * made before the StreamFile callback has run find nothing. GetPlayerFlyGunList builds the
 * player's starting drone entries, and GetFlyGunMaxLevel reads the level cap of a gun type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlyGunManager : MonoBehaviour
{
    List<FlyGun> flyGunList;
    static FlyGunManager instance = null;

    public static FlyGunManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(FlyGunManager)) as FlyGunManager;
        }
        return instance;
    }

    private void Awake()
    {
        instance = null;
        instance = GetComponent<FlyGunManager>();
        ReadFlyGun();
    }

    private void ReadFlyGun()
    {
        if (flyGunList == null)
        {
            flyGunList = new List<FlyGun>();
            StreamFile.ReadFlyGunJson(this, s =>
            {
                FlyGunJson json = UnityEngine.JsonUtility.FromJson<FlyGunJson>(s);
                flyGunList = json.FlyGunList;
            });
        }
    }

    public FlyGun GetFlyGunById(int id)
    {
        for (int i = 0; i < flyGunList.Count; i++)
        {
            if (flyGunList[i].GunId == id)
            {
                return flyGunList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Type 0 is never kept, and a record is skipped when its type equals the last kept one. With
    /// types 0,1,1,2,1 it keeps the first 1, the 2 and the final 1, each with GunPick 0.
    /// </summary>
    public List<PlayerFlyGun> GetPlayerFlyGunList()
    {
        List<PlayerFlyGun> list = new List<PlayerFlyGun>();
        int type = 0;

        for (int i = 0; i < flyGunList.Count; i++)
        {
            if (flyGunList[i].GunType == type)
                continue;

            FlyGun flyGun = new FlyGun(flyGunList[i]);
            PlayerFlyGun playerFlyGun = new PlayerFlyGun();
            playerFlyGun.GunId = flyGun.GunId;
            playerFlyGun.GunPick = 0;
            list.Add(playerFlyGun);
            type = flyGun.GunType;
        }

        return list;
    }
    /// <summary>
    /// Returns GunMaxLevel from the first record of the type, or 0 when no record has it.
    /// </summary>
    public int GetFlyGunMaxLevel(int gunType)
    {
        int level = 0;
        for (int i = 0; i < flyGunList.Count; i++)
        {
            if (flyGunList[i].GunType != gunType)
                continue;
            return flyGunList[i].GunMaxLevel;
        }
        return level;
    }
}
