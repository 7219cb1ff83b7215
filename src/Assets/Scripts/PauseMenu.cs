/*
 * In-game panel for changing music and sound volume, using the same saved 0..10 steps as the title
 * menu; Return only deactivates the panel, and SaveQuit loads the Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
	[SerializeField] private Text musicVolumeNumber;
	[SerializeField] private Text soundVolumeNumber;


	/// <summary>
	/// Runs each time the panel is shown, so the labels match volumes that were changed elsewhere,
	/// such as on the title screen.
	/// </summary>
	void OnEnable() {
		musicVolumeNumber.text = "Music: " + Progress.Int("MusicVolume").ToString();
		soundVolumeNumber.text = "Sound: " + Progress.Int("SoundVolume").ToString();
	}

	public void Return() {
		gameObject.SetActive(false);
		Sound.Play("Tap");
	}

	/// <summary>
	/// Clamps the step at 10, saves it and applies step times 0.1, so step 10 gives full volume
	/// 1.0.
	/// </summary>
	public void IncreaseMusicVol() {
		int vol = Progress.Int("MusicVolume");
		if (vol < 10) {
			vol++;
		}
		musicVolumeNumber.text = "Music: " + vol.ToString();
		Progress.Set("MusicVolume", vol);
		Music.Volume = vol * 0.1f;
		Sound.Play("Tap");
	}

	public void DecreaseMusicVol() {
		int vol = Progress.Int("MusicVolume");
		if (vol > 0) {
			vol--;
		}
		musicVolumeNumber.text = "Music: " + vol.ToString();
		Progress.Set("MusicVolume", vol);
		Music.Volume = vol * 0.1f;
		Sound.Play("Tap");
	}

	public void IncreaseSoundVol() {
		int vol = Progress.Int("SoundVolume");
		if (vol < 10) {
			vol++;
		}
		soundVolumeNumber.text = "Sound: " + vol.ToString();
		Progress.Set("SoundVolume", vol);
		Sound.Volume = vol * 0.1f;
		Sound.Play("Tap");
	}

	public void DecreaseSoundVol() {
		int vol = Progress.Int("SoundVolume");
		if (vol > 0) {
			vol--;
		}
		soundVolumeNumber.text = "Sound: " + vol.ToString();
		Progress.Set("SoundVolume", vol);
		Sound.Volume = vol * 0.1f;
		Sound.Play("Tap");
	}

	public void SaveQuit() {
		SceneManager.LoadScene("Title");
	}
}
