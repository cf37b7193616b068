/*
 * Pools dropped prop objects and keeps a count per prop type. CreateProp reuses the first pooled
 * prop whose _State is 0, or instantiates the prefab under this object, then marks it busy and
 * initialises it with the jewel id. The AddPropValue, CutPropValue, GetPropValue and
 * RemovePropValueDic methods keep a separate tally in propValueDic.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropSpawner : MonoBehaviour
{

    public static PropSpawner spawn;
    public GameObject prefab;
    private List<PropObj> propScriptList = new List<PropObj>();
    /// <summary>
    /// Counts keyed by prop type; a key exists only after AddPropValue.
    /// </summary>
    private Dictionary<int, int> propValueDic = new Dictionary<int, int>();

    private void Awake()
    {
        spawn = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 掉落道具.
    /// </summary>
    /// <param name="vec3">宝石位置.</param>
    /// <param name="id">宝石id.</param>
    public void CreateProp(Vector3 vec3, int id)
    {
        bool isGetIn = false;
        PropObj propObj = null;
        for (int i = 0; i < propScriptList.Count; i++)
        {
            propObj = propScriptList[i];
            int state = propObj._State;
            if (state == 0)
            {// 如果道具state为0，说明该道具未被使用。
                // The PropObj sits on child 0 of the prefab, so its parent is moved.
                propObj.transform.parent.position = vec3;
                isGetIn = true;
                break;
            }
        }
        // 没有可复用的道具。
        if (!isGetIn)
        {
            GameObject newGameObj = Instantiate(prefab);
            newGameObj.transform.position = vec3;
            newGameObj.transform.SetParent(gameObject.transform, true);
            propObj = newGameObj.transform.GetChild(0).GetComponent<PropObj>();
            // New props join the pool and are reused once their _State returns to 0.
            propScriptList.Add(propObj);
        }



        /* 上边是标准的从reuse集合中取出数据处理代码，下边是给物体赋值 */
        propObj._State = 1;
        propObj.Init(id);
    }

    /// <summary>
    /// 获取道具脚本集合。
    /// </summary>
    /// <returns>The prop script.</returns>
    public List<PropObj> GetAllPropObj()
    {
        return propScriptList;
    }

    #region 获取道具数量相关的方法。
    /// <summary>
    /// 增减道具数量。
    /// </summary>
    /// <param name="propType">道具类型。</param>
    /// <param name="num">增减的量。</param>
    public void AddPropValue(int propType, int num)
    {
        if (propValueDic.ContainsKey(propType))
        {
            // Repeated adds accumulate, and a negative num subtracts.
            propValueDic[propType] += num;
        }
        else
        {
            propValueDic[propType] = num;
        }
    }

    public int GetPropValue(int propType) 
    {
        // Throws KeyNotFoundException for a type that was never added or was removed.
        return propValueDic[propType];
    }

    /// <summary>
    /// 道具数量——1
    /// </summary>
    /// <param name="propType">道具类型。</param>
    public void CutPropValue(int propType, int num = 1)
    {
        if (propValueDic.ContainsKey(propType))
        {
            // Types never added are ignored, and the count is not clamped: Add(6004, 1) followed
            // by Cut(6004, 2) leaves -1.
            propValueDic[propType] -= num;
        }
    }

    /// <summary>
    /// 移除道具
    /// </summary>
    /// <param name="propType">移除的道具类型</param>
    public void RemovePropValueDic(int propType)
    {
        if (propValueDic.ContainsKey(propType))
        {
            propValueDic.Remove(propType);
        }

    }
    #endregion
}
