using UnityEngine;
using System.Collections.Generic;

public class BulletBaseManager : MonoBehaviour
{
    /// <summary>
    /// 单例实例。
    /// </summary>
    private static BulletBaseManager instance = null;

    /// <summary>
    /// 子弹基本数据字典。
    /// </summary>
    private Dictionary<int, BulletBase> BulletBaseDic = null;

    /// <summary>
    ///   获取单例实例。
    /// </summary>
    /// <returns>返回的实例</returns>
    public static BulletBaseManager getInstance()
    {

        if (instance == null)
        {
            // Until Awake has run, the instance is found by searching the scene; this returns null
            // if no BulletBaseManager exists.
            instance = Object.FindObjectOfType(typeof(BulletBaseManager)) as BulletBaseManager;
        }
        return instance;
    }

    void Awake()
    {
        instance = null;
        // Whichever object wakes last becomes the instance.
        instance = this.GetComponent<BulletBaseManager>();
        ReadBulletBase();
    }

    /// <summary>
    /// 读取子弹基本数据。
    /// </summary>
    private void ReadBulletBase()
    {
        // The dictionary is created before the read finishes, so later calls never start a second
        // read, even while it is still empty.
        if (BulletBaseDic == null)
        {
            BulletBaseDic = new Dictionary<int, BulletBase>();
            //读取BulletBase配置文件。
            StreamFile.ReadBulletBaseJson(this, (string str) =>
            {
                BulletBaseJson jsonObject = JsonUtility.FromJson<BulletBaseJson>(str);

                for (int i = 0; i < jsonObject.BulletBaseList.Count; i++)
                {
                    // Add throws if two entries share a BulletId.
                    BulletBaseDic.Add(jsonObject.BulletBaseList[i].BulletId, jsonObject.BulletBaseList[i]);
                }
            }); 
        }
    } 

    public Dictionary<int, BulletBase> GetBulletBaseDic()
    {
        // This loads data only on the first call; after that it only returns the dictionary.
        ReadBulletBase();
        return BulletBaseDic;
    }

    public BulletBase GetBulletBaseById(int id)
    {
        ReadBulletBase();
        // An unknown id, or one not yet loaded, throws KeyNotFoundException.
        return BulletBaseDic[id];
    }
}
