/*
 * Spawns pooled decorative view objects on a timer. Awake schedules CreateViewObjs every 4
 * seconds, starting after 4. Each call picks a random id from the level's PointView and reuses an
 * idle object of that id or instantiates its prefab. After each spawn there is a 40% chance of
 * another spawn one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewSpawner : MonoBehaviour
{

    public static ViewSpawner spawn;

    /// <summary>
    /// Pools keyed by view id; an entry is idle when its _State is 0.
    /// </summary>
    private Dictionary<int, List<ViewObj>> outLookDic = new Dictionary<int, List<ViewObj>>();
    private void Awake()
    {
        spawn = this;
        InvokeRepeating("CreateViewObjs", 4, 4);
    }

    /// <summary>
    /// 出小动物
    /// </summary>
    public void CreateViewObjs()
    {
        int[] ids = GameController.controller.pointAble.PointView;
        // PointView must have at least one entry, because Range(0, 0) returns 0 and the index
        // would be out of bounds.
        int viewIndex = Random.Range(0, ids.Length);
        int viewId = ids[viewIndex];
        CreateViewObj(viewId);
    }

    public void CreateViewObj(int id)
    {
        List<ViewObj> outlookObjList;
        if (outLookDic.ContainsKey(id))
        {
            outlookObjList = outLookDic[id];
        }
        else
        {
            outlookObjList = new List<ViewObj>();
            outLookDic[id] = outlookObjList;
        }

        bool isGetIn = false;
        ViewObj _viewObj = null;
        for (int i = 0; i < outlookObjList.Count; i++)
        {
            _viewObj = outlookObjList[i];
            int state = _viewObj._State;
            if (state == 0)
            {
                _viewObj.Init();
                isGetIn = true;
                break;
            }
        }

        if (!isGetIn)
        {
            // The prefab is looked up at "Prefabs/View/" followed by the id, for example
            // "Prefabs/View/3".
            GameObject viewPrefab = Resources.Load("Prefabs/View/" + id) as GameObject;
            GameObject go = Instantiate(viewPrefab);
            _viewObj = go.GetComponent<ViewObj>();
            _viewObj.Init();
            go.transform.SetParent(this.transform);
            outlookObjList.Add(_viewObj);

        }

        StartCoroutine(CreateViewObjAgain());
    }

    IEnumerator CreateViewObjAgain()
    {
        // roll takes a value from 0 to 9, so values 0 to 3 give a 40% chance; each follow-up spawn
        // rolls again, so bursts can chain.
        int roll = Random.Range(0, 10);
        if (roll < 4)
        {
            yield return new WaitForSeconds(1.0f);
            CreateViewObjs();
        }
        else 
        {
            yield break;
        }
    }
}
