/*
 * Runs a cooldown on this Slider: Init fills it to t, Update lowers it by each frame's scaled
 * seconds, and at 0 the parent's Button is enabled again and this object deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISliderObj : MonoBehaviour {

	private Slider slider;

	private bool bSlider;

	void Start()
	{
		slider = transform.GetComponent<Slider>();
	}

	void Update()
	{
	if(bSlider)
		{
			slider.value -= Time.deltaTime;
		 if(slider.value <= 0)
			{
				transform.parent.GetComponent<Button>().enabled = true;
				bSlider = false;
				gameObject.SetActive(false);
			}
		}
	}


	public void Init(float t)
	{
		if(slider == null)
		{
			slider = transform.GetComponent<Slider>();
		
		}
	
		slider.maxValue = t;
		slider.value = t;
		bSlider = true;
	
	}



}
