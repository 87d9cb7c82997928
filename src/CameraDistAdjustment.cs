/*
 * Binds this UI slider to the main camera's SmoothFollow distance. The slider value is scaled
 * linearly by Max, and the label echoes the result.
 */
using UnityEngine;

public class CameraDistAdjustment : MonoBehaviour {

	SmoothFollow smooth;
	public float Max = 10;

	UISlider slider;
	
	public UILabel label;


	// Use this for initialization
	void Start () {
	
		smooth = (SmoothFollow)Camera.main.GetComponent(typeof(SmoothFollow));
		
		slider = this.GetComponent<UISlider>();
		
		slider.sliderValue = smooth.distance/Max;
		
		label.text = smooth.distance.ToString("F");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnSliderChange(float step) {
	
		// For example, a slider at 0.4 with Max 10 gives a distance of 4.
		smooth.distance= step*Max;
		
		label.text = smooth.distance.ToString("F");
	}
}
