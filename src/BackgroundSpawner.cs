/*
 * Numbers the BackgroundObj scripts on this object's children by child index and, through the
 * static instance, lets them report each new screen, which advances the screen count and hands out
 * the next index.
 */
using UnityEngine;
using System.Collections.Generic;
public class BackgroundSpawner : MonoBehaviour {
    public static BackgroundSpawner spawn;
    private int childCount;
    private List<BackgroundObj> childScriptList = new List<BackgroundObj>();
    private int screenNum =1;
    private float bgHeight = 12.8f;
    void Awake()
    {
        spawn = this;
    }
    // Use this for initialization
    void Start () {
    
    }
    public void GribMapCreate()
    {
        childCount = transform.childCount;
        for (int i = 0; i < transform.childCount; i++)
        {
            BackgroundObj script= transform.GetChild(i).GetComponent<BackgroundObj>();
            script.Init(i);
            childScriptList.Add(script);
        }
    }
    // Update is called once per frame
    void Update () {
        
    }
    public int getScreenNum()
    {
        return screenNum;
    }
    public void AddScreenNum(BackgroundObj script)
    {
        screenNum++;
        // The script gets childCount before it is incremented, so with three children the first
        // report passes index 3 and the next passes 4.
        script.setBackgroundData(childCount, bgHeight);
        childCount++;
    }
}
