using UnityEngine;
using UnityEngine.UI;

// This script sets the slider's position to the corresponding default of the adjacent value.
public class SliderValue : MonoBehaviour {

	public OptionSlider sliderType;
	private Slider slider;
	private OptionsManager options;
	
	// Use this for initialization
	void Start () {
		options = transform.parent.parent.GetComponent<OptionsManager>();
		options.UpdateSlider += UpdateSlider;
	}
	
	void OnEnable() {
		UpdateSlider ();
	}

	// When options are updated (and the sliders are visible) this will set the bar position.
	public void UpdateSlider() {
		slider = GetComponent<Slider>();
		if (Game.current != null) {
			if(sliderType == OptionSlider.sfxVol) {
				slider.value = Game.current.sfxVol;
			}else if(sliderType == OptionSlider.musicVol) {
				slider.value = Game.current.musicVol;
			}
		}
	}
}
