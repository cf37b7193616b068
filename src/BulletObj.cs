using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

[System.Serializable]
public class Bullet {
	public int BulletType;
	public Vector2 BulletPosition;
	public float BulletAttack;
	public float BulletPower;
	public float BulletSpeed = 5;
}

public class BulletObj : MonoBehaviour {
	public Bullet bullet;
	public Gun gun;
	private SpriteRenderer render;
	private AudioSource source;

	public enum BulletState{
		IDE,
		RUN
	}
	public BulletState bulletState;
	private BoxCollider2D boxCollider;
	private Vector3 origin;
	private Vector3 direction;
	private float distance;
	private RaycastHit2D hit;
	private Vector3 speedVec;
	private Vector3 disablePos = new Vector3 (-1000, -1000, 0);

	private RoleObj role;

	void Awake () {
		render = transform.GetComponent<SpriteRenderer> ();
		source = transform.GetComponent<AudioSource> ();
	}

	void Start () {
		boxCollider = transform.GetComponent<BoxCollider2D> ();
		origin = transform.position;
		bulletState = BulletState.RUN;

		role = GameObject.FindGameObjectWithTag ("role").GetComponent<RoleObj> ();
	}

	public void Init () {
		bulletState = BulletState.IDE;

		if (boxCollider == null) {
			boxCollider = transform.GetComponent<BoxCollider2D> ();
		}
		boxCollider.enabled = true;
		this.enabled = true;
	}

	// Update is called once per frame
	void Update () {
		if (bulletState == BulletState.RUN) {
			if (gun.GunArms == 3) {
				transform.position += speedVec*Time.deltaTime * (7+MapMove.map._AddSpeed*2);
			}else{
				transform.position += speedVec*Time.deltaTime * gun.BulletSpeed;
			}
		}
		OutScreenHeight ();
		if (Time.timeScale == 0) {
			source.Stop ();
		}
	}

	public int getBulletState () {
		return (int)bulletState;
	}

	public void setNewPosition (Gun g,Vector3 vec3,Vector3 localVec3,Vector3 euler) {
		this.enabled = true;
		transform.eulerAngles = Vector3.zero;
		gun = new Gun(g);
		if (gun.GunArms == 1) {
			localVec3 = Vector3.up;
		} else if(gun.GunArms == 2) {
			localVec3 = new Vector3 (0, localVec3.y, localVec3.z);
			Quaternion q;
			if (euler.y != 0) {
				q = Quaternion.Euler (0, 0, 20);
			} else {
				q = Quaternion.Euler (0, 0, -20);
			}
			localVec3 = q * localVec3;
		}
		gameObject.transform.position = vec3;
		origin = transform.position;
		bulletState = BulletState.RUN;
		boxCollider.enabled = true;

		speedVec = localVec3.normalized;
		//子弹朝向角度
		float angle = Mathf.Atan(speedVec.x/speedVec.y)/Mathf.PI*180;
		if (gun.GunArms == 3) {
			transform.Rotate(new Vector3 (0, 0, euler.z + 180));
		}else{
			transform.Rotate(new Vector3 (0, 0, -angle));
		}
	}

	public void SetSprite(Sprite pSprite){
		render.sprite = pSprite;
	}

	void OutScreenHeight () {
		if (bulletState == BulletState.RUN) {
			Vector2 v = Camera.main.WorldToScreenPoint (transform.position);
			if (v.y < -0.7 || v.y >Screen.height * 1.1f) {
				if (gameObject.activeSelf) {
					StartCoroutine (InitialState ());
				}
			}
		}
	}

	IEnumerator InitialState () {
		yield return new WaitForSeconds (0.01f);
		BulletDisable ();
	}

	void OnDestroy () {
		StopAllCoroutines ();
	}

	void OnTriggerEnter2D (Collider2D collision) {
		if (gun.GunArms != 3 && (collision.name.Contains ("jewel")||collision.name.Contains("boss"))) {
			JewelObj jewelObj = collision.GetComponent<JewelObj> ();
			if (jewelObj) {
				jewelObj.CutBlood (gun);
				if (gameObject.activeSelf) {
					StartCoroutine (InitialState ());
				}

				EffectSpawner.spawn.CreateBulletFireEffect (transform.position);
			}
		} else if(gun.GunArms != 3 && collision.name.Contains ("grib")) {
			GribObj gribObj = collision.GetComponent<GribObj> ();
			if (gribObj) {
				if (gameObject.activeSelf) {
					StartCoroutine (InitialState ());
				}
				EffectSpawner.spawn.CreateBulletFireEffect (transform.position);
			}
		}else if (gun.GunArms == 3 && collision.gameObject.layer == LayerMask.NameToLayer ("role") && collision.name.Contains ("role")) {
			
			if (gameObject.activeSelf) {
				StartCoroutine (InitialState ());
			}
			role.CutRoleBlood (gun.GunAtk);
			if (source.clip.name != "hit1") {
				source.clip = SoundController.controller.GetAudioClip ("shot");
			}
			if (SoundController.controller._IsSound && Timer.timer.gameState == Timer.GameState.PLAYING) {
				source.Play ();
			}
		}
	}

	public void BulletDisable () {
		StopAllCoroutines ();
		boxCollider.enabled = false;
		bulletState = BulletState.IDE;
		gameObject.transform.position = disablePos;
		this.enabled = false;
	}
}
