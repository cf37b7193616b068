/*
 * Loads the NPC gun table at Awake through StreamFile and finds guns by id. The list starts as an
 * empty placeholder until the callback replaces it. GetNpcGunById does not call ReadNpcGun, so it
 * searches whatever list is currently held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NpcGunManager : MonoBehaviour
{
    List<NpcGun> npcGunList;
    static NpcGunManager instance = null;

    public static NpcGunManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(NpcGunManager)) as NpcGunManager;
        }
        return instance;
    }

    private void Awake()
    {
        instance = null;
        instance = GetComponent<NpcGunManager>();
        ReadNpcGun();
    }

    private void ReadNpcGun()
    {
        if (npcGunList == null)
        {
            npcGunList = new List<NpcGun>();
           StreamFile.ReadNpcGunJson(this, s =>
            {
                NpcGunJson json = UnityEngine.JsonUtility.FromJson<NpcGunJson>(s);
                npcGunList = json.NpcGunList;
            });
        }
    }
  

    /// <summary>
    /// Returns the first gun with the id, or null.
    /// </summary>
    public NpcGun GetNpcGunById(int id)
    {
        for (int i = 0; i < npcGunList.Count; i++)
        {
            if (npcGunList[i].GunId == id)
            {
                return npcGunList[i];
            }
        }
        return null;
    }
}
