/*
 * Smooths frame time with an exponential moving average and draws the resulting frames per second
 * as an integer label across the top of the screen.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{

	float deltaTime = 0.0f;


	GUIStyle style = new GUIStyle();
	Rect rect = new Rect();
	Color color = new Color(0,0,0.5f,1);
	string format = "{0:0.0} ms ({1:0.} fps)";

	// Use this for initialization
	void Start() {
		int w = Screen.width, h = Screen.height;
		// Label height and font size are screen height times 2/50 in integer maths; for example,
		// 1280 gives 51.
		rect.Set(0, 0, w, h * 2 / 50); 
		style.alignment = TextAnchor.UpperLeft; 
		style.fontSize = h * 2 / 50;
		style.normal.textColor =color; 
	}

	// Update is called once per frame
	void Update()
	{
		// Each frame moves 10% toward the newest delta; for example, 0.02 with a new 0.03 becomes
		// 0.021.
		deltaTime += (Time.deltaTime-deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		if (Time.timeScale == 0)
			return;
		// 当Time.timeScale=0时 效果就是 “暂停” 
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime; 
		string text = ((int)fps).ToString();
		GUI.Label(rect, text, style);
	}
}
