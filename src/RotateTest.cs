/*
 * Update spins the parent about z at 100 degrees per second. CreateShoot builds a legacy clip that
 * turns local z from its current value to the GetAngle result over 0.25 seconds, then plays it
 * once on the cached Animation. Here GetAngle gets (target, self) with no 180-degree flip.
 */
using UnityEngine;

public class RotateTest : MonoBehaviour {
	private Animation anim;
	public Transform target;
	// Use this for initialization
	void Start () {
		// Cached here because CreateShoot adds and plays its clip on this component.
		anim = GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
		transform.parent.Rotate(Vector3.forward, Time.deltaTime * 100);
	}
	void CreateShoot(){
		AnimationClip rota = new AnimationClip();
		rota.legacy = true;
		float angle=GetAngle(target.position,transform.position);
		Debug.Log("tan====="+angle);
		
		// Maps z from 0..360 into -180..180 so the curve starts in the same signed range as
		// GetAngle; for example, 350 becomes -10.
		float currentAngle=transform.localEulerAngles.z > 180 ? transform.localEulerAngles.z - 360 : transform.localEulerAngles.z;
		float aa=angle<0 ? angle+360 :angle;
		rota.SetCurve(string.Empty, typeof(Transform), "localEulerAngles.z", AnimationCurve.Linear(0.0f, currentAngle, 0.25f, angle));
		anim.wrapMode =WrapMode.Once;
		anim.AddClip(rota, "rato");
		anim.Play("rato");
	}
	/// <summary>
	/// Signed degrees from a to b, 0 when they are at the same point.
	/// </summary>
	float GetAngle(Vector3 a,Vector3 b){
		b.x -= a.x;
		b.y -= a.y;
		float addAngle=0;
		if(b.x==0 && b.y==0){
			return 0;
			
		}else if(b.x>0 && b.y>0){
			addAngle=0;
		}else if(b.x>0 && b.y==0){
			return -90;
		}else if(b.x>0 && b.y<0){
			addAngle=180;
		}else if(b.x==0 && b.y<0){
			return 180;
		}else if(b.x<0 && b.y<0){
			addAngle=-180;
		}else if(b.x<0 && b.y==0){
			return 90;
		}else if(b.x<0 && b.y>0){
			addAngle=0;
		}
		float angle=Mathf.Atan(b.x/b.y)*Mathf.Rad2Deg+addAngle;
		return -angle;
	}
}
