/*
 * Binds this UI slider to the main camera's SmoothFollow height. The slider value is scaled
 * linearly by Max, and the label echoes the result.
 */
using UnityEngine;

public class CameraHeightAdjustment : MonoBehaviour {

	SmoothFollow smooth;
	public float Max = 10;

	UISlider slider;
	
	public UILabel label;

	// Use this for initialization
	void Start () {
	
		smooth = (SmoothFollow)Camera.main.GetComponent(typeof(SmoothFollow));
		
		slider = this.GetComponent<UISlider>();
		
		slider.sliderValue = smooth.height/Max;
		
		label.text = smooth.height.ToString("F");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnSliderChange(float step) {
	
		// For example, a slider at 0.25 with Max 10 gives a height of 2.5.
		smooth.height= step*Max;
		
		label.text = smooth.height.ToString("F");
	}
}
