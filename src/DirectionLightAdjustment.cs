/*
 * Draws an immediate-mode GUI panel on the left of the screen for adjusting lighting. A toggle
 * switches between a slider for the scene's grey ambient light and sliders for this object's light
 * intensity and its X and Y rotation. Values are read and applied on every OnGUI call.
 */
using UnityEngine;

public class DirectionLightAdjustment : MonoBehaviour {
	private Light	light;

	private float	rotX = 45;
	private float	rotY = 0;
	private float	intensity = 0.5f;
	private float	brightness;

	private Rect 	rect;

	private bool	doAmbient = true;


	void	Start() {
		light = GetComponent<Light>();
		// The panel starts 55% of the way down the left edge and covers 20% of the width and 40%
		// of the height. It is computed once here, so later resolution changes don't move it.
		rect = new Rect(Screen.width * 0, Screen.height * 0.55f, Screen.width * 0.2f, Screen.height * 0.4f);
		// Only the red channel of the current ambient colour seeds the slider, which then writes
		// the same value to all four channels.
		brightness = RenderSettings.ambientLight.r;
	}

	void	Update() {

	}

	void	OnGUI() {
		GUILayout.BeginArea(rect);
		doAmbient = GUILayout.Toggle(doAmbient, "Ambient Light");
		if (doAmbient) {
			GUILayout.Label("Ambient Light Properties");
			GUILayout.Label("Brightness: " + brightness);
			brightness = GUILayout.HorizontalSlider(brightness, 0, 1);
			RenderSettings.ambientLight = new Color(brightness, brightness, brightness, brightness);
		}
		else {
			GUILayout.Label("Directional Light Properties");
			GUILayout.Label("Intensity: " + intensity);
			intensity = GUILayout.HorizontalSlider(intensity, 0, 5);
			GUILayout.Label("Rotation Around Y: " + rotY);
			rotY	  = GUILayout.HorizontalSlider(rotY, -90, 90);
			GUILayout.Label("Rotation Around X: " + rotX);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			rotX = GUILayout.VerticalSlider(rotX, -90, 90);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			// The rotation is rebuilt from the slider values alone, so while this branch is shown
			// it replaces any rotation set elsewhere on this object.
			transform.localRotation = Quaternion.Euler(rotX, rotY, 0);
			light.intensity = intensity;
		}
		GUILayout.EndArea();
	}
}
