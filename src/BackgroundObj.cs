using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
[System.Serializable]
public class Background {
	public int BackgroundType;
	public Vector2 BackgroundPosition;
	public	int BackgroundNum;
}

public class BackgroundObj : MonoBehaviour {
	public Background background;
	private string spritePath = "Textures/Background/";
	private SpriteRenderer render;
	void Awake () {
		render = transform.GetComponent<SpriteRenderer> ();
	}

	public void Init (int id) {
		background.BackgroundNum = id;
		background.BackgroundPosition = transform.localPosition;
		SetSprite ();
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnBecameInvisible () {
		if (background.BackgroundNum <= BackgroundSpawner.spawn.getScreenNum () && gameObject.activeSelf) {
			BackgroundSpawner.spawn.AddScreenNum (this);
		}
	}

	public void setBackgroundData (int id, float height) {
		background.BackgroundNum = id + 1;
		float y = id * height;
		transform.localPosition = new Vector3 (
			transform.localPosition.x, 
			y, 
			transform.localPosition.z);
		background.BackgroundPosition = transform.localPosition;
		SetSprite ();
	}

	public void SetSprite () {
		int[] ids = GameController.controller.pointAble.PointBg;
		int bgIndex = UnityEngine.Random.Range (0, ids.Length);
		int bgId = ids [bgIndex];
		Sprite sprite = Resources.Load<Sprite> (spritePath + bgId);
		render.sprite = sprite;
	}
}
