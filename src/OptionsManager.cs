using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

// Main logic for the options menu.
public class OptionsManager : MonoBehaviour {

	public AudioMixer mixer;
	
	// Set when the defaults are reset.
	public event UpdateSliderEventHandler UpdateSlider;

	// Default values used when resetting the options.
	private static float sfxVol, mVol = -10;
	
	// Get the audio source used to preview the sound effect volume.
	void Start () {
		myAudio = GetComponent<AudioSource>();
	}
	
	// Keep the mixer in sync with the saved volume levels.
	void Update () {

		float vol = 0f;
		mixer.GetFloat("SFXvol", out vol);
		if (vol != Game.current.sfxVol)
			SetSFXLevel(Game.current.sfxVol);
		mixer.GetFloat("MusicVol", out vol);
		if (vol != Game.current.musicVol)
			SetMusicLevel(Game.current.musicVol);
	}

	// Call this to set the sfx level to specifice value. Logically clamps it from -80.
	public void SetSFXLevel(float level) {	
		if (level <= -50) level = -80;
		mixer.SetFloat("SFXvol", level);
		Game.current.sfxVol = level;

		if (myAudio != null && !myAudio.isPlaying) {
			myAudio.PlayDelayed(0.05f);
		}
	}

	private AudioSource myAudio;

	// Call this to set the music level to specifice value. Logically clamps it from -80.
	public void SetMusicLevel(float level) {
		if (level <= -50) level = -80;
		mixer.SetFloat("MusicVol", level);
		Game.current.musicVol = level;
	}

	// Sets game's defaults to the original settings.
	public void ResetDefaults() {
		Game.current.sfxVol = sfxVol;
		Game.current.musicVol = mVol;
		Game.current.ShowTooltips = true;

		mixer.SetFloat("SFXvol", sfxVol);
		mixer.SetFloat("MusicVol", mVol);

		if (UpdateSlider != null)
			UpdateSlider();
	}
	
	public GameObject BlockSelection, ClearSaveSlate;
	
	// If you reeeeeeeeeeeeeeally want to clear your progress, click the clear progress button.
	public void ConfirmClearProgress() {
		BlockSelection.SetActive(true);
		ClearSaveSlate.SetActive(true);
	}
	
	// Clear all the data!
	public void ClearProgress() {
		MainMenuScript.ClearSaveData ();
		
		BlockSelection.SetActive(false);
		ClearSaveSlate.SetActive(false);
	}
	
	// Hide the dialogue without clearing anything.
	public void CancelClearProgress() {
		BlockSelection.SetActive(false);
		ClearSaveSlate.SetActive(false);
	}
}
