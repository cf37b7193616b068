/*
 * Waits 0.3 seconds, then loads SceneSpawner's next scene asynchronously while Update mirrors the
 * load progress into a slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UILoading : MonoBehaviour {

	AsyncOperation async;
	public GameObject progress;

	void Start () {
		StartCoroutine(LoadScene());
	}

	void Update(){
		if (async != null) {
			Debug.Log (async.progress);
			// Unity reports progress only up to 0.9 until activation, so adding 0.1 lets the bar
			// reach full.
			progress.GetComponent<Slider> ().value = async.progress + 0.1f;
		}
	}

	IEnumerator LoadScene()
	{
		yield return new WaitForSeconds(0.3f);
		yield return async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (SceneSpawner.spawn.nextScene);
	}

}
