using UnityEngine;
using UnityEngine.UI;

public class DebugSlider : MonoBehaviour {
	public Text uiText;
	public Slider slider;
	public Text sliderText;

	// Update is called once per frame
	void Update () {
		// Shows the slider value as text, refreshed every frame.
		sliderText.text = slider.value + "";
	}
}
