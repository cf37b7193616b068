/*
 * Spawns jewels into randomly chosen formations on a repeating timer and pools the spawned objects
 * by jewel type. LoadJewelPrefab must run first: it builds the prefab table keyed by JewelType
 * from the level's PointJewel lists, the boss id and a fixed set of types, and it resets the pool.
 * CreateJewelFormationObjs starts a repeating call of CreateJewelObjs every JewelCd seconds. Each
 * call picks a formation and, for every child slot, chooses an id through GameController, may swap
 * it for a task jewel or id 68, and places it with CreateJewelObj, which reuses an idle pooled
 * object of that type or instantiates the prefab. The boss is spawned separately by
 * CreateJewelBossObj, and DisableJewel and StopCoroutines end the normal flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JewelSpawner : MonoBehaviour
{
 
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened spawner.
    /// </summary>
    public static JewelSpawner spawn;
    public List<GameObject> JewelGrib;// 宝石队形数组
    /// <summary>
    /// Created empty in LoadJewelPrefab, so CreateJewelObj and DisableJewel need that call first;
    /// lists only grow here and pooled objects are never removed.
    /// </summary>
    public Dictionary<int, List<JewelObj>> JewelScriptDic;// key是宝石类型，值是同类型宝石的脚本。
    private Dictionary<int, GameObject> jewelPrefab;// 加载的所有宝石元素。
    public GameObject JewelBoss;// Boss 元素 
    public Sprite[] JewelSprite;
    public List<Transform> JewelFormation;
    /// <summary>
    /// Read only when InvokeRepeating starts, so a new _JewelCd takes effect only after AgainInvoke
    /// or a fresh CreateJewelFormationObjs.
    /// </summary>
    private float JewelCd;// 发射间隔时间
    private int JewelCount;// 发射宝石数量

    float width = 7.2f; float height = 12.8f;
    string spritePath = "Textures/Jewel/";
    Dictionary<int, Sprite> spriteDic = new Dictionary<int, Sprite>();


    private void Awake()
    {
        spawn = this;
    }
    /// <summary>
    /// 加载宝石预制体
    /// </summary>
    public void LoadJewelPrefab() 
    {
        jewelPrefab = new Dictionary<int, GameObject>();
        // ContainsKey keeps each type loaded once, even when many ids across the PointJewel groups
        // share a JewelType.
        for (int i = 0; i < GameController.controller.pointAble.PointJewel.Count; i++) 
        {
            List<int> jewelIdList = GameController.controller.pointAble.PointJewel[i];
            for (int j = 0; j < jewelIdList.Count; j++) 
            {
                JewelBase jewelBase = JewelBaseManager.getInstance().GetJewelBaseById(jewelIdList[j]);
                if (!jewelPrefab.ContainsKey(jewelBase.JewelType)) 
                {
                    // The path is built from the type, for example type 1201 gives
                    // "Prefabs/Jewel/Jewel_1201"; a missing resource stores null under that key.
                    jewelPrefab[jewelBase.JewelType] = Resources.Load("Prefabs/Jewel/Jewel_" + jewelBase.JewelType, typeof(GameObject)) as GameObject;
                }
            }
        }
        JewelBase bossJewelBase = JewelBaseManager.getInstance().GetJewelBaseById(GameController.controller.pointAble.PointBossId);
        if (!jewelPrefab.ContainsKey(bossJewelBase.JewelType))
        {
            jewelPrefab[bossJewelBase.JewelType] = Resources.Load("Prefabs/Jewel/Jewel_" + bossJewelBase.JewelType, typeof(GameObject)) as GameObject;
        }
        // Types 1401 to 1406 and 1118 are loaded on every call whatever the level data, and they
        // overwrite any entry already present.
        for (int i = 1401; i <= 1406; i++)
        {
            jewelPrefab[i] = Resources.Load("Prefabs/Jewel/Jewel_" + i, typeof(GameObject)) as GameObject;
        }
        jewelPrefab[1118] = Resources.Load("Prefabs/Jewel/Jewel_1118", typeof(GameObject)) as GameObject;

        // A new pool replaces the old one, so objects spawned before this call are no longer
        // tracked or reused.
        JewelScriptDic = new Dictionary<int, List<JewelObj>>();

    }

    /// <summary>
    /// 获取宝石集合
    /// </summary>
    /// <returns>The jewel script dic.</returns>
    public Dictionary<int, List<JewelObj>> GetJewelScriptDic(bool bCopy = false) 
    {
        // The copy is shallow: enumerating it is not disturbed by new types added to
        // JewelScriptDic, but its List values are the same list objects.
        if (!bCopy)
        {
            return JewelScriptDic;
        }
        else 
        {
            return new Dictionary<int, List<JewelObj>>(JewelScriptDic);
        }
    }

    #region Get - Set

    public float _JewelCd
    {
        get
        {
            return JewelCd;
        }
        set
        {
            JewelCd = value;
        }
    }

    public int _JewelCount
    {
        get
        {
            return JewelCount;
        }
        set
        {
            JewelCount = value;
        }
    }

    bool bMondJewel;

    #endregion

    /// <summary>
    /// 出正常队形、间隔JewelCd执行CreateJewelObjs方法
    /// </summary>
    public IEnumerator CreateJewelFormationObjs()
    {
        yield return new WaitForEndOfFrame();
        // Calling this again without CancelInvoke stacks a second repeating call; use AgainInvoke
        // to restart.
        InvokeRepeating("CreateJewelObjs", 0, JewelCd);
    }

    /// <summary>
    /// 重新循环
    /// </summary>
    public void AgainInvoke()
    {
        // Cancelling first prevents duplicate timers, and the 0 delay spawns a formation
        // immediately with the current JewelCd.
        CancelInvoke("CreateJewelObjs");
        InvokeRepeating("CreateJewelObjs", 0, JewelCd);
    }

    /// <summary>
    /// Index of the formation that is blocked after it produced a boss or a type-1301 jewel; -1
    /// means none is blocked.
    /// </summary>
    int now_formation = -1;
    /// <summary>
    /// 循环出某队形
    /// </summary>
    void CreateJewelObjs() {
        // 随机拿队形
        int i = Random.Range(0, JewelFormation.Count);
        // A blocked pick is not rerolled, so the whole tick spawns nothing; with 3 formations and
        // one blocked, about one tick in three is empty for 4 seconds.
        if (i == now_formation)
        {
            return;
        }

        int length = JewelFormation[i].childCount;
        
        for (int j = 0; j < length; j++)
        {
            // 该formation对应的宝石id。
            int jewelId = GameController.controller.GetJewelId(length);
            // 该formation对应的宝石类型。
            JewelBase jewelBase = JewelBaseManager.getInstance().GetJewelBaseById(jewelId);
            // 宝石组类型，0：首次NEW组；1：重复组；2：boss组；3：必出组。
            if (jewelBase.JewelGroup == 0)
            {
                // Only group-0 ids may be replaced by the current task's target jewel.
                jewelId = CreateTaskImJewel(jewelId);
            }
            
            // 添加弹珠
            jewelId = CreateMondJewel(jewelId);
            // Reloaded because either replacement above may have changed the id.
            jewelBase = JewelBaseManager.getInstance().GetJewelBaseById(jewelId);
            // Every such slot starts its own 4-second coroutine, and the first one to finish
            // already clears the block.
            if (jewelBase.JewelType == 1301 || jewelBase.isBoss == 1)
            {
                now_formation = i;
                StartCoroutine(DelayNowFormation());
            }
            
            CreateJewelObj(JewelFormation[i].GetChild(j), jewelId);
            
        }
    }

    IEnumerator DelayNowFormation() 
    {
        // WaitForSeconds uses scaled time, so the block lasts longer while Time.timeScale is 0.
        yield return new WaitForSeconds(4.0f);
        now_formation = -1;
    }
    /// <summary>
    /// 任务宝石————CD
    /// </summary>
    /// <param name="jewelid">Jewelid.</param>
    int CreateTaskImJewel(int jewelid) 
    {
        // 立即任务赋值，看是否完成，需要CD类型
        if (PlayerInfo.Info.GetPlayer().isOpenTaskIm == 1)
        {
            PlayerTaskIm playerTaskIm = PlayerInfo.Info.GetPlayerTaskImById(PlayerInfo.Info.GetPlayerTaskImId());
            TaskIm taskIm = TaskManager.getInstance().GetTaskImById(PlayerInfo.Info.GetPlayerTaskImId());
            // A swap needs an open immediate task that is unfinished (isFinish 3 or 0) with
            // TaskPropId from 58 to 63 inclusive, then a roll of 0 to 4 out of 0 to 99, giving a
            // 5% chance of returning TaskTarget.
            if (playerTaskIm.isFinish == 3 || playerTaskIm.isFinish == 0)
            {
                if (taskIm.TaskPropId >= 58 && taskIm.TaskPropId <= 63)
                {
                    int roll = Random.Range(0, 100);
                    if (roll < 5)
                    {
                        return taskIm.TaskTarget;
                    }

                }
            }
        }
        return jewelid;
    }

    /// <summary>
    /// 出弹珠————CD
    /// </summary>
    /// <returns>The mond jewel.</returns>
    /// <param name="jewelId">Jewel identifier.</param>
    int CreateMondJewel(int jewelId) 
    {
        // A roll below 5 out of 0 to 999 is a 0.5% chance per slot of turning the jewel into id 68
        // and setting bMondJewel.
        int roll = Random.Range(0, 1000);
        if (roll < 5)
        {
            bMondJewel = true;
            return 68;
        }
        return jewelId;
    }

    /// <summary>
    /// 出弹珠————走概率
    /// </summary>
    public void CreateMondJewel() 
    {
        // Once bMondJewel is true, from either overload, this method does nothing; nothing in this
        // class clears it.
        if (bMondJewel)
        {
            return;
        }
        // Fills every slot of one random formation with id 68 and ignores now_formation.
        int randomIndex = Random.Range(0, JewelFormation.Count);
        int length = JewelFormation[randomIndex].childCount;
        
        for (int j = 0; j < length; j++)
        {
            CreateJewelObj(JewelFormation[randomIndex].GetChild(j), 68);
            
        }
        bMondJewel = true;
    }
    

    /// <summary>
    /// 创建宝石物体
    /// </summary>
    /// <param name="trans">JewelFormation的Transform。</param>
    /// <param name="id">宝石id。</param>
    private void CreateJewelObj(Transform trans, int id)
    {
        JewelBase jewelBase = JewelBaseManager.getInstance().GetJewelBaseById(id);
        float x = trans.position.x;
        float y = trans.position.y;

        // 标示是否从宝石池中取出来的。
        bool isGetIn = false;
        JewelObj jewelObj = null;
        List<JewelObj> jewelObjList;
        // Fetches the type's pool list, or creates and registers it on first use.
        if (JewelScriptDic.ContainsKey(jewelBase.JewelType)) 
        {
            jewelObjList = JewelScriptDic[jewelBase.JewelType];
        }
        else 
        {
            jewelObjList = new List<JewelObj>();
            JewelScriptDic[jewelBase.JewelType] = jewelObjList;
        }

        // 找可复用的宝石。
        for (int i = 0; i < jewelObjList.Count; i++) 
        {
            jewelObj = jewelObjList[i];
            int state = jewelObj.getJewelState();
            // The JewelObj sits on child 0 of the prefab root, so the parent is the object that
            // gets moved.
            if (state == 0)
            {// 如果宝石State为0，说明该宝石未被使用。
                jewelObj.transform.parent.position = new Vector3(x, y, 0);
                isGetIn = true;
                break;
            }
        }
        // 没有可复用的宝石。
        if (!isGetIn) 
        {
            // A missing type is only logged, and the dictionary indexer on the next line then
            // throws KeyNotFoundException.
            if (!jewelPrefab.ContainsKey(jewelBase.JewelType)) 
            {
                Debug.Log(jewelBase.JewelType);
            }
            GameObject newGameObj = Instantiate(jewelPrefab[jewelBase.JewelType]);
            newGameObj.transform.position = new Vector3(x, y, 0);
            // worldPositionStays true keeps the world position just assigned when the object is
            // reparented under the spawner.
            newGameObj.transform.SetParent(gameObject.transform, true);
            jewelObj = newGameObj.transform.GetChild(0).GetComponent<JewelObj>();
            jewelObjList.Add(jewelObj);
        }

        // 给JewelObj赋值
        jewelObj._Jewel = jewelBase;
        // _Jewel is assigned before Init so that Init sees the new jewel data, including on reused
        // objects.
        jewelObj.Init();
        // Marks the gem as running after Init (setJewelState sets RUN whatever its argument), so the
        // next slot does not reuse it.
        jewelObj.setJewelState(0);
    }

    /// <summary>
    /// 出宝石boss
    /// </summary>
    /// <returns>The jewel boss object.</returns>
    public JewelObj CreateJewelBossObj() 
    {
        // Returns null when this object has a child named "bigBoss", the name given to the boss
        // created below.
        if (transform.Find("bigBoss")) 
        {
            return null;
        }
        JewelBase jewelBase = JewelBaseManager.getInstance().GetJewelBaseById(GameController.controller.pointAble.PointBossId);
        GameObject newGameObj = Instantiate(jewelPrefab[jewelBase.JewelType]);
        newGameObj.name = "bigBoss";

        Vector3 jewelBoundVec3 = newGameObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.bounds.size;

        JewelObj jewelObj = newGameObj.transform.GetChild(0).GetComponent<JewelObj>();
        jewelObj._Jewel = jewelBase;
        // The boss is not added to JewelScriptDic, so DisableJewel and the normal pool never touch
        // it.
        jewelObj.setJewelState(0);
        return jewelObj;
    }

    /// <summary>
    /// 场上宝石失效（出现宝石boss时）
    /// </summary>
    public void DisableJewel() 
    {
        // Calls JewelDisable(true, true) on every pooled jewel whose state is not 0 and that is
        // not a boss.
        var jewelObjListEnumerator = GetJewelScriptDic(true).GetEnumerator();
        while (jewelObjListEnumerator.MoveNext())
        {
            for (int i = 0; i < jewelObjListEnumerator.Current.Value.Count; i++) 
            {
                JewelObj jewelObj = jewelObjListEnumerator.Current.Value[i];
                if (jewelObj.getJewelState() != 0 && jewelObj._Jewel.isBoss != 1)
                {
                    jewelObj.JewelDisable(true, true);
                }
            }
        }
    }

    public void StopCoroutines() 
    {
        // CancelInvoke stops the formation timer, and StopAllCoroutines also stops any pending
        // DelayNowFormation, which leaves now_formation at its current value.
        this.CancelInvoke();
        StopAllCoroutines();
    }
    
}
