using UnityEngine;
using System.Collections;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MapMove : MonoBehaviour {
	public static MapMove map;
	private float speed = 8;
	private float addSpeed;
	private bool bMove;
	void Awake () {
		map = this;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (bMove) {
			transform.position -= new Vector3 (0, Time.deltaTime * (speed+addSpeed), 0);
			GameController.controller._RoleDistance = Time.deltaTime * (speed + addSpeed);
		}
	}

 
	public float _Speed {
		get{
			return speed;
		}
		set {
			speed = value;
		}
	}

	public bool _Move{
		get{
			return bMove;
		}
		set{
			bMove = value;
		}
	}

	public float _AddSpeed {
		get{ 
			return addSpeed;
		}
		set {
			addSpeed = value;
			StartCoroutine (AddSpeedBack ());
		}
	}

	IEnumerator AddSpeedBack () {
		while (true) {
			yield return new WaitForSeconds (0.8f);
			if (addSpeed < 0) {
				addSpeed += 0.5f;
			} else {
				break;
			}
		}
	}
}
