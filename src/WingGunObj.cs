/*
 * Fires the wing's homing missiles. Init plays the fly sound when sound is on, then CreateShoot
 * runs every 0.3 seconds, plays the launch sound and starts a burst of ten missiles 0.5 seconds
 * apart, so bursts overlap. WingGunDisable stops the sound, the timer and every running burst.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 机翼部件武器
/// </summary>
public class WingGunObj : MonoBehaviour {
	Transform shootChild;//射击的位置组
	AudioSource source;
	AudioClip fly;
	AudioClip fboom;
	void Start () {
		// Init relies on these references, so Start must have run first.
		shootChild = this.transform.Find ("shoot");
		source = this.transform.GetComponent<AudioSource> ();
		fly = Resources.Load<AudioClip> ("Sounds/fly");
		fboom = Resources.Load<AudioClip> ("Sounds/fboom");
	}

	/// <summary>
	/// 个性化属性设置
	/// </summary>
	public void Init(){
		if (SoundController.controller._IsSound) {
			if (source.clip != fly) {
				source.clip = fly;
			}
			source.Play ();
		}
		InvokeRepeating ("CreateShoot", 0.3f, 0.3f);
	}

	void CreateShoot(){
		int left = 1;
		// The left wing gun passes side 1; every other gun passes side 2.
		if (gameObject.name.Equals ("leftwingGun")) {
			left = 1;
		} else {
			left = 2;
		}
		if (SoundController.controller._IsSound) {
			if (source.clip != fboom) {
				source.clip = fboom;
			}
			source.Play ();
		}
		StartCoroutine (CreateBullet (left));
	}
	IEnumerator CreateBullet(int left){
		int count = 10;
		while (true) {
			yield return new WaitForSeconds (0.5f);
			BulletManager.bulletManager.CreateWingBulletObj (shootChild.position,left);
			count--;
			if (count <= 0) {
				yield break;
			}
		}
	}

	/// <summary>
	/// 使组件无效
	/// </summary>
	public void WingGunDisable(){
		source.Stop ();
		CancelInvoke ("CreateShoot");
		StopAllCoroutines ();
	}
}
