using UnityEngine;
using System.Collections;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class BombWarnObj : MonoBehaviour {

	private SpriteRenderer render;
	private SpriteRenderer childRender;
	private RoleObj roleObj;
	private Vector3 vec;
	private float speed = 0.5f;
	private bool bRun;

	private Animation anim;
	private AudioSource source;

	private bool bOne;

	void Awake () {
		source = transform.GetComponent<AudioSource> ();
	}

	public void Init (bool bO=true) {
		enabled = true;
		bOne = bO;
		if (anim == null) {
			anim = transform.GetComponent<Animation> ();
		}
		if (render == null) {
			render = transform.GetComponent<SpriteRenderer> (); 
		}
		if (childRender == null) {
			childRender = transform.GetChild (0).GetComponent<SpriteRenderer> ();
		}
		if (roleObj == null) {
			roleObj = GameObject.FindGameObjectWithTag ("role").GetComponent<RoleObj> ();
		}

		if (SoundController.controller._IsSound) {
			source.Play ();
		}
		if (bOne) {
			transform.position = new Vector3 (roleObj.transform.position.x, transform.position.y, 0);
		}
		render.enabled = false;
		anim.Play ();
		bRun = true;

	}

	// Update is called once per frame
	void Update () {
		if (bOne) {
			if (transform.position.x < roleObj.transform.position.x) {
				vec = Vector3.right;
			} else {
				vec = Vector3.left;
			}
			if (bRun) {
				transform.Translate (vec * speed * Time.deltaTime);
			}	
		}
	}

	public void Disable (float t=0.5f) {
		if (t != 0) {
			render.enabled = true;
		}
		bRun = false;
		StartCoroutine (DelayDisable (t));
	}

	IEnumerator DelayDisable (float t) {
		yield return new WaitForSeconds (t);
		render.enabled = false;
		anim.Stop();
		source.Stop ();
		childRender.enabled = false;

		enabled = false;
	}

	public bool GetRun () {
		return bRun;
	}
}
