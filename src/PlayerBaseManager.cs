/*
 * Loads the player level table at Awake through StreamFile. It finds entries by id, reports the
 * highest PlayerLevel and counts the entries. GetPlayerBaseById calls ReadPlayerBase first, which
 * does nothing once the list exists. Before the callback has run, the list is empty, so the max
 * level is 0 and the count is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBaseManager : MonoBehaviour
{
    List<PlayerBase> PlayerBaseList;
    static PlayerBaseManager instance = null;

    public static PlayerBaseManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(PlayerBaseManager)) as PlayerBaseManager;
        }
        return instance;
    }

    private void Awake()
    {
        instance = null;
        instance = GetComponent<PlayerBaseManager>();
        ReadPlayerBase();
    }

    private void ReadPlayerBase()
    {
        if (PlayerBaseList == null)
        {
            PlayerBaseList = new List<PlayerBase>();
            StreamFile.ReadPlayerBaseJson(this, s =>
            {
                PlayerBaseJson json = UnityEngine.JsonUtility.FromJson<PlayerBaseJson>(s);
                PlayerBaseList = json.PlayerBaseList;
            });
        }
    }

    public PlayerBase GetPlayerBaseById(int id)
    {
        ReadPlayerBase();
        for (int i = 0; i < PlayerBaseList.Count; i++)
        {
            if (PlayerBaseList[i].PlayerId == id)
            {
                return PlayerBaseList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the highest PlayerLevel across all entries; levels 1, 2 and 3 give 3, and an empty
    /// list gives 0.
    /// </summary>
    public int GetPlayerBaseMaxLevel()
    {
        int level = 0;
        for (int i = 0; i < PlayerBaseList.Count; i++)
        {
            if (PlayerBaseList[i].PlayerLevel > level)
            {
                level = PlayerBaseList[i].PlayerLevel;
            }
        }
        return level;
    }

    public int PlayerBaseListCount()
    {
        return PlayerBaseList.Count;
    }
}
