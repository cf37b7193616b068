/*
 * Each frame turns the object about z toward the target and moves it along its local up at speed
 * units per second. The turn eases: _angle starts at 45 and drops 2 degrees a frame until it
 * reaches the bearing, where it is clamped.
 */
using UnityEngine;

public class Paowuxian : MonoBehaviour {
	// Use this for initialization
	private Vector3 targetPos;
	public Transform target;
	private float distanceToTarget;
	private float speed=5;
	private float _angle=45;
	void Start () {
		targetPos=target.position;
		float angle=GetAngle(targetPos,transform.position);
		Debug.Log("angle======"+angle);
		transform.LookAt(transform.position,Vector3.up);

		distanceToTarget =Vector3.Distance(transform.position,targetPos); 

	}
	void Update () {
		
		targetPos=target.position;
		float angle=GetAngle(targetPos,transform.position);
		Debug.Log("111111111=="+angle);
		// GetAngle is given (target, self), which measures from target to self, so a 180-degree
		// flip points it from self to target. For example, a target straight above gives 180,
		// which becomes 0, leaving local up toward the target.
		angle = angle<0 ? angle + 360 - 180 : angle-180;
		Debug.Log("22222222=="+angle);
		Debug.Log("angel=++++++"+angle);

		_angle-=2;
		// _angle only counts down, so a bearing above the current value is taken at once.
		if(_angle<=angle){
			_angle=angle;
		}
		transform.rotation=Quaternion.Euler(0,0,_angle);
		Vector3 newDirection = new Vector3(Mathf.Cos(_angle/180), Mathf.Sin(_angle/180), 0);
		float newDistance = Vector3.Distance(transform.position, targetPos);

		transform.Translate(Vector3.up * speed * Time.deltaTime);
		
	}
	/// <summary>
	/// Returns the z rotation in degrees that turns world up toward b minus a. For example, (1,1)
	/// gives atan 45 and returns -45, and (-1,-1) gives 45 minus 180 and returns 135.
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
		// Mathf.Rad2Deg turns radians into degrees; addAngle sets the quadrant, since Atan alone
		// only covers -90..90.
		float angle=Mathf.Atan(b.x/b.y)*Mathf.Rad2Deg+addAngle;
		
		return -angle;
	}
}
