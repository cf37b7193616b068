/*
 * Builds a looping legacy clip at start on the same object's Animation component; it raises the
 * Image fill amount linearly from 0.66 to 1 over one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimation : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Animation anim = transform.GetComponent<Animation>();
		Image image = transform.GetComponent<Image>();
		AnimationClip linearClip = new AnimationClip();
		// The legacy flag lets the Animation component play this clip.
		linearClip.legacy = true;
		
		AnimationCurve curve = AnimationCurve.Linear(0.0F, 0.66F, 1, 1);
		linearClip.SetCurve(string.Empty, typeof(Image), "m_FillAmount", curve);
		
		anim.wrapMode = WrapMode.Loop;
		
		anim.AddClip(linearClip, "action");
		
		anim.Play("action");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
