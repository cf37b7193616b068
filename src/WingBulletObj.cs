/*
 * Homing missile for the wing guns; the script moves its parent transform, which is the missile
 * itself. setNewPosition picks the nearest live jewel above it, registers with that jewel and sets
 * a starting angle. Update then turns the heading a fixed step each frame toward the target and
 * moves forward. Hitting a jewel or boss, leaving the view or losing the target parks the missile
 * off-screen with state 0 and unregisters it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 追踪导弹
/// </summary>
public class WingBulletObj : MonoBehaviour {
	Transform part;
	Vector3 disablePos=new Vector3(-1000f,-1000f,0f);

	JewelObj target;
	void Awake () {
		part = this.transform.parent;
	}
	void Start () {

	}
	/// <summary>
	/// _angle is the current Z rotation and _addAngle the per-frame turn, whose sign setNewPosition
	/// sets by side.
	/// </summary>
	float _angle = 45;
	float _addAngle = 2;
	void Update () {
		if (target != null) {
			if (target.getJewelState () == 0) {
				BulletDisable ();
				return;
			}
			float curAngle = GetAngle (target.transform.position, this.transform.position);
			// Shifts GetAngle's result by 180 so the parent's up axis points at the target: a
			// target one unit straight above gives 180, which becomes 0.
			curAngle = curAngle < 0 ? curAngle + 360 - 180 : curAngle - 180;
			_angle += _addAngle;
			if (_addAngle > 0) {
				// Once the turn passes the target heading, or the target is less than one unit
				// higher, the heading snaps straight to it.
				if (_angle >= curAngle || target.transform.position.y - this.transform.position.y < 1f) {
					_angle = curAngle;
				}
			} else if (_addAngle < 0) {
				if (_angle <= curAngle || target.transform.position.y - this.transform.position.y < 1f) {
					_angle = curAngle;
				}
			}
			part.transform.rotation = Quaternion.Euler (0f, 0f, _angle);
			part.transform.Translate (Vector3.up * 10f * Time.deltaTime);
		}
	}
	/// <summary>
	/// 获取子弹状态是否存活
	/// </summary>
	/// <returns>The bullet state.</returns>
	public int getBulletState(){
		return iState;
	}

	/// <summary>
	/// 为子弹设置新的坐标
	/// </summary>
	/// <param name="vec3">Vec3.</param>
	public void setNewPosition(Vector3 vec3,int left){
		FindTarget ();
		// With no reachable target, the missile is parked at once instead of being placed.
		if (target == null || target.getJewelState () == 0) {
			BulletDisable ();
		} else {
			part.transform.position = vec3;
			if(left==2){
				// Side 2 starts tilted -45 degrees and turns +3 degrees a frame; any other side
				// mirrors it.
				_angle = -45f;
				_addAngle = 3f;
			}else{
				_angle = 45f;
				_addAngle = -3f;
			}
		}
	}

	/// <summary>
	/// 寻找视野内最近的一个碰撞对象
	/// </summary>
	void FindTarget(){
		//最近的距离
		float minDistance=10000;

		foreach (KeyValuePair<int, List<JewelObj>> pair in JewelSpawner.spawn.JewelScriptDic) {
			for(int j=0;j<pair.Value.Count;j++){
				JewelObj jewelObj = pair.Value [j];
				int iJewelState = jewelObj.getJewelState ();
				float distance = Vector3.Distance (jewelObj.transform.position, part.transform.position);
				// Jewels with more than three missiles already registered are skipped, and only
				// jewels above the missile qualify.
				if (iJewelState != 0 && jewelObj._WingBulletObj.Count<=3) {
					if (jewelObj.transform.position.y > part.transform.position.y && distance < minDistance) {
						target = jewelObj;
						minDistance = distance;
						iState = 1;
					}
				}
			}
		}
		if (target != null) {
			target.AddWingBulletObj (this);
		}
	}
	int iState;

	/// <summary>
	/// 子弹是否出可见视野
	/// </summary>
	void OnBecameInvisible(){
		if (iState == 1 && part.gameObject.activeSelf) {
			// Parking waits for the end of the frame through InitialState.
			StartCoroutine (InitialState ());
		}
	}

	/// <summary>
	/// 初始化状态
	/// </summary>
	/// <returns>The state.</returns>
	IEnumerator InitialState(){
		yield return new WaitForEndOfFrame ();
		BulletDisable ();
	}

	/// <summary>
	/// 停置子弹
	/// </summary>
	public void BulletDisable(){
		// Stops any pending InitialState, so parking happens only once.
		StopAllCoroutines ();
		iState = 0;
		// The missile is parked off-screen rather than deactivated. iState 0 marks it as free.
		part.transform.position = disablePos;
		if (target != null) {
			target.RemoveWingBulletObj (this);
			target = null;
		}
	}

	/// <summary>
	/// 碰撞空间触发
	/// </summary>
	/// <param name="collision">Collision.</param>
	void OnTriggerEnter2D(Collider2D collision){
		if (collision.name.Contains ("jewel") || collision.name.Contains ("boss")) {
			JewelObj jewelObj = collision.GetComponent<JewelObj> ();
			if (jewelObj) {
				// Each hit deals 70% of the jewel's maximum HP through CutBlood.
				float fHp = jewelObj.maxHp*0.7f;
				jewelObj.CutBlood (fHp);

				if (part.gameObject.activeSelf) {
					StartCoroutine (InitialState ());
				}
				//特效表现
				EffectSpawner.spawn.CreateBulletFireEffect (part.transform.position);
			}
		}
	}
	/// <summary>
	/// p2 becomes p2 minus p1, and the angle comes from atan(x/y) plus a quadrant offset, then
	/// negated. For p1 at (1,1) and p2 at the origin, the difference is (-1,-1), so 45 - 180 = -135
	/// and the result is 135, which Update turns into -45.
	/// </summary>
	float GetAngle(Vector3 p1, Vector3 p2)
	{
		p2.x = p2.x - p1.x;
		p2.y = p2.y - p1.y;
		float angle = 0f;

		if (p2.x == 0 && p2.y == 0)
			return 0;

		if (p2.x > 0 && p2.y > 0)
			angle = 0;
		else if (p2.x > 0 && p2.y == 0)
			return -90;
		else if (p2.x > 0 && p2.y < 0)
			angle = 180;
		else if (p2.x == 0 && p2.y < 0)
			return 180;
		else if (p2.x< 0 && p2.y < 0)
			angle = -180;
		else if (p2.x < 0 && p2.y == 0)
			return 90;
		else if (p2.x < 0 && p2.y > 0)
			angle = 0;

		// Every case with p2.y == 0 returns earlier, so this never divides by zero. Mathf.Rad2Deg
		// converts radians to degrees.
		float jiaodu = Mathf.Atan(p2.x / p2.y) * Mathf.Rad2Deg+angle;
		return -jiaodu;
	}
}
