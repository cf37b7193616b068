/*
 * Loads the prop table at Awake through StreamFile and answers lookups by id, by type and by
 * level. It builds the shop and player starting lists. AddProp turns a prop id into a currency or
 * experience gain on PlayerInfo.Info. The list is an empty placeholder until the callback replaces
 * it, and none of these methods reload it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropManager : MonoBehaviour
{

    static PropManager instance = null;
    List<Prop> PropList;

    public static PropManager getInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(PropManager)) as PropManager;
        }
        return instance;
    }

    private void Awake()
    {
        instance = null;
        instance = GetComponent<PropManager>();
        ReadProp();
    }

    private void ReadProp()
    {
        if (PropList == null)
        {
            PropList = new List<Prop>();
            StreamFile.ReadPropJson(this, s =>
            {
                PropJson json = UnityEngine.JsonUtility.FromJson<PropJson>(s);
                PropList = json.PropList;
            });

        }

    }

    public Prop GetPropById(int id)
    {
        for (int i = 0; i < PropList.Count; i++)
        {
            if (PropList[i].PropId == id)
            {
                return PropList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns 0 when no prop has the id.
    /// </summary>
    public int GetPropTypeById(int id)
    {
        for (int i = 0; i < PropList.Count; i++)
        {
            if (PropList[i].PropId == id)
            {
                return PropList[i].PropType;
            }
        }
        return 0;
    }
    /// <summary>
    /// Finds the prop for id, then returns the first prop in the player's list with the same
    /// PropType, for example the level the player already owns. It falls back to the prop for id
    /// itself when the list holds none of that type.
    /// </summary>
    public Prop GetPlayerPropById(int id,List<PlayerProp> list)
    {
        Prop prop = GetPropById(id);
        
        for (int i = 0; i < list.Count; i++)
        {
            Prop pProp = GetPropById(list[i].PropId);
            if (pProp.PropType == prop.PropType)
            {
                return pProp;
            }
        }
        return prop;
    }

    /// <summary>
    /// Hp_Recovery props are never kept, and a prop is skipped when its type equals the last kept
    /// one. Types A,A,B then give one A and one B, each built with the Prop constructor.
    /// </summary>
    public List<Prop> GetPropList()
    {
        List<Prop> list = new List<Prop>();
        int type = (int)Common.PropType.Hp_Recovery;

        for (int i = 0; i < PropList.Count; i++)
        {
            if ( PropList[i].PropType == type)
                continue;

            Prop prop = new Prop(PropList[i]);
            list.Add(prop);
            type = prop.PropType;
        }

        return list;
    }

    /// <summary>
    /// Same run rule as GetPropList, but it keeps only props whose PropLevelType is 1. Each kept
    /// prop becomes a PlayerProp holding just its PropId.
    /// </summary>
    public List<PlayerProp> GetPlayerPropList()
    {
        List<PlayerProp> list = new List<PlayerProp>();
        int type = (int)Common.PropType.Hp_Recovery;

        for (int i = 0; i < PropList.Count; i++)
        {
            if (PropList[i].PropType == type || PropList[i].PropLevelType != 1)
                continue;


            Prop prop = new Prop(PropList[i]);

            PlayerProp pProp = new PlayerProp();
            pProp.PropId = prop.PropId;
            list.Add(pProp);
            type = prop.PropType;
        }

        return list;
    }

    /// <summary>
    /// Highest PropLevel among props of the type; 0 when none match.
    /// </summary>
    public int GetPropMaxLevel(int type)
    {
        int level = 0;
        for (int i = 0; i < PropList.Count; i++)
        {
            if (PropList[i].PropType != type)
                continue;
            if (PropList[i].PropLevel > level)
            {
                level = PropList[i].PropLevel;
            }
        }
        return level;
    }


    /// <summary>
    /// int.Parse throws FormatException on non-numeric text, so both strings must hold plain
    /// integers.
    /// </summary>
    public void AddProp(string propId,string num)
    {
        AddProp(int.Parse(propId), int.Parse(num));
    }
    /// <summary>
    /// Dispatches on the prop's type to the matching PlayerInfo adder. Any other type changes
    /// nothing, and an unknown id makes prop null.
    /// </summary>
    public void AddProp(int propId,int num)
    {
        Prop prop = GetPropById(propId);
        if(prop.PropType == (int)Common.PropType.Money)
        {
            PlayerInfo.Info.AddPlayerMoney(num);
        }
        else if(prop.PropType == (int)Common.PropType.Mond)
        {
            PlayerInfo.Info.AddPlayerMond(num);
        }
        else if(prop.PropType == (int)Common.PropType.Exp)
        {
            PlayerInfo.Info.AddPlayerExp(num);
        }
        else if(prop.PropType == (int)Common.PropType.Chip)
        {
            PlayerInfo.Info.AddPlayerChip(num);
        }
    }
}
