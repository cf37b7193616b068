/*
 * Switches scenes by name from a fixed five-entry table. LoadScene records the requested scene in
 * nextScene and, after a delay, loads LoadingScene. LoadHomeScene loads HomeScene asynchronously
 * and then opens the shop UI on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneSpawner : MonoBehaviour
{

    public static SceneSpawner spawn;
    string[] SceneName;
    public string nextScene;
    AsyncOperation async;

    private void Awake()
    {
        spawn = this;
        // 要加载的场景。
        SceneName = new string[] { "InitScene", "HomeScene", "MapScene", "LoadingScene", "PlayScene" };
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="level">Level.</param>
    public void LoadScene(int level, float t = 0)
    {// HomeScene MapScene PlayScene
        // level indexes SceneName, so 0 to 4 are valid, and for example 2 stores "MapScene".
        nextScene = SceneName[level];
        StartCoroutine(LoadingScene(t));
    }

    IEnumerator LoadingScene(float t) 
    {
        // The delay uses scaled time, so it does not finish while Time.timeScale is 0.
        yield return new WaitForSeconds(t);
        // This always loads index 3, LoadingScene, and never the target, which is kept only in
        // nextScene.
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneName[3]);
    }

    /// <summary>
    /// 回大厅
    /// </summary>
    public void LoadHomeScene(string uiname)
    {//HomeScene
        StartCoroutine(LoadHomeSceneDelay(uiname));
    }

    IEnumerator LoadHomeSceneDelay(string uiname) 
    {
        async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneName[1]);
        // Yielding the AsyncOperation resumes this coroutine only after HomeScene has finished
        // loading, so the UI calls below run in the new scene.
        yield return async;// 加载新场景
        UICanvasSpawner.spawn.SetBMain(false);
        UICanvasSpawner.spawn.CreateUIobj("ShopUI", 2);
        
    }
}
