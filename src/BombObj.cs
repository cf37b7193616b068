using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BombObj : MonoBehaviour {

	private AudioSource source;

	public enum BombState{
		IDE,
		RUN
	}

	private BombState bombState;
	private Vector3 disablePos = new Vector3 (-1000, -1000, 0);

	void Awake () {
		source = transform.GetComponent<AudioSource> ();
	}

	public void Init () {
		enabled = true;
		bombState = BombState.RUN;

		if (SoundController.controller._IsSound) {
			source.Play ();
		}
	}

	// Update is called once per frame
	void Update () {
		if (bombState == BombState.RUN) {
			transform.position += Vector3.down * Time.deltaTime * (MapMove.map._Speed+MapMove.map._Speed*0.5f);
		}
		OutScreenBot ();
	}

	public int GetBombState () {
		return (int)bombState;
	}

	void OutScreenBot () {
		if (bombState == BombState.RUN) {
			if (Camera.main.WorldToScreenPoint (transform.position).y < -0.7 && gameObject.activeSelf) {
				BombDisable ();
			}
		}
	}

	public void BombDisable () {
		bombState = BombState.IDE;
		gameObject.transform.position = disablePos;
		source.Stop ();
		enabled = false;
	}

}
