/*
 * Runs the title screen. Awake hides everything behind a black fader and reads the saved settings.
 * The Start coroutine then plays the intro: a fade from black, a short pause, a logo fade-in and a
 * wait for a click, before it shows sub-screen 0. Buttons call the public methods, which either
 * load another scene or use switchScreen to swap which entry of subScreens is active, tracked in
 * subIndex. Confirmations go through one shared popup whose yes/no callbacks are stored until a
 * button clears them. Music and sound volumes are saved in Progress as whole steps from 0 to 10
 * and applied as tenths.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	[SerializeField] private GameObject popup;
	[SerializeField] private Text popupText;
	[SerializeField] private GameObject[] subScreens;
	/// <summary>
	/// Index into subScreens of the one currently active screen; switchScreen relies on it to hide
	/// the old screen before showing the new one.
	/// </summary>
	private int subIndex;
	[SerializeField] private Text musicVolumeNumber;
	[SerializeField] private Text soundVolumeNumber;
	[SerializeField] private GameObject continueButton;
	
	[SerializeField] private Image fader;
	[SerializeField] private MeshRenderer logo;
	private Material logoMat;

	/// <summary>
	/// Callbacks for the popup's buttons, set by showPopup and cleared by hidePopup; either may be
	/// null, in which case that button only closes the popup.
	/// </summary>
	private System.Action popupYesFunc;
	private System.Action popupNoFunc;

	[SerializeField] private Transform[] songObjects;
	[SerializeField] private Texture[] checkMark;


	/// <summary>
	/// Chooses the scene from the saved "Dialogue" value: "Almanac" resumes in the Almanac scene,
	/// and anything else goes to Story. Progress.Load runs first so the value read comes from the
	/// save.
	/// </summary>
	public void Continue() {
		Music.FadeOut();
		Progress.Load();
		if (Progress.String("Dialogue") == "Almanac") {
			SceneManager.LoadScene("Almanac");
		}
		else {
			SceneManager.LoadScene("Story");
		}
		Sound.Play("Tap");
	}

	void newGame() {
		Progress.Reset(true);
		SceneManager.LoadScene("Story");
		Music.FadeOut();
	}

	/// <summary>
	/// Asks for confirmation only when a save exists (SaveNr above 0); the No callback is null, so
	/// declining just closes the popup.
	/// </summary>
	public void NewGame() {
		if (Progress.Int("SaveNr") > 0) {
			showPopup("OVERWRITE SAVE?", newGame, null);
		}
		else {
			newGame();
		}
		Sound.Play("Tap");
	}

	public void FriendQuest() {
		SceneManager.LoadScene("Quest");
		Music.FadeOut();
	}

	public void ToOptions() {
		switchScreen(1);
	}

	public void Quit() {
		Application.Quit();
	}

	public void ToQuick() {
		switchScreen(2);
	}

	public void ToSongList() {
		switchScreen(3);
	}

	/// <summary>
	/// Volume is kept as an integer step clamped to 0..10 and applied as step times 0.1, so step 7
	/// gives 0.7; at 10 the step stays 10 but is still rewritten and saved.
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

	public void ToMain() {
		switchScreen(0);
		Music.Play("Alien");
	}

	public void SingleGame() {
		SceneManager.LoadScene("QuickGame");
	}

	public void Tournament() {
		SceneManager.LoadScene("QuickTournament");
	}

	public void PopupYes() {
		if (popupYesFunc != null) {
			popupYesFunc();
		}
		hidePopup();
	}

	public void PopupNo() {
		if (popupNoFunc != null) {
			popupNoFunc();
		}
		hidePopup();
	}

	void Awake() {
		fader.gameObject.SetActive(true);
		fader.color = Color.black;

		logo.gameObject.SetActive(false);

		foreach (GameObject g in subScreens) {
			g.SetActive(false);
		}

		musicVolumeNumber.text = "Music: " + Progress.Int("MusicVolume").ToString();
		soundVolumeNumber.text = "Sound: " + Progress.Int("SoundVolume").ToString();
		Application.targetFrameRate = 60;
		Sound.Play("Tap", 0);
		logoMat = logo.material;
		// The logo starts fully transparent (alpha 0) so that Start can fade it in.
		logoMat.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
		InitSongList();
		// Continue is offered only when a save exists.
		continueButton.SetActive(Progress.Int("SaveNr") > 0);

	}

	/// <summary>
	/// Renderer.material gives this renderer its own material instance, so it is destroyed together
	/// with the menu.
	/// </summary>
	void OnDestroy() {
		Destroy(logoMat);
		logoMat = null;
	}

	/// <summary>
	/// A mouse release skips ahead. GetMouseButtonUp stays true for the whole frame, and no yield
	/// runs after a break, so one click breaks every later loop in that same frame and lands
	/// straight on the menu.
	/// </summary>
	IEnumerator Start() {
	
		Music.Play("Alien");
		float t1 = 1.5f;
		float c1 = 0f;
		while (c1 < t1) {
			c1 += Time.deltaTime;
			fader.color = Color.Lerp(Color.black, new Color(0f, 0f, 0f, 0f), c1 / t1);
			if (Input.GetMouseButtonUp(0)) {
				break;
			}
			yield return null;
		}

		fader.gameObject.SetActive(false);

		float t2 = 0.5f;
		float c2 = 0f;

		while (c2 < t2) {
			c2 += Time.deltaTime;
			if (Input.GetMouseButtonUp(0)) {
				break;
			}
			yield return null;
		}

		float t3 = 1.5f;
		float c3 = 0f;

		logo.gameObject.SetActive(true);
		while (c3 < t3) {
			c3 += Time.deltaTime;
			logoMat.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * c3 / t3));
			if (Input.GetMouseButtonUp(0)) {
				break;
			}
			yield return null;
		}
		// If the logo finished fading in without a click, this waits for one before the menu
		// appears.
		while (!Input.GetMouseButtonUp(0)) {
			yield return null;
		}

		// Sets the final state whatever was skipped: fader off and logo at its full tint alpha of
		// 0.5.
		fader.gameObject.SetActive(false);

		logo.gameObject.SetActive(true);

		logoMat.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));

		subScreens[subIndex = 0].SetActive(true);
		Sound.Play("Tap");
	}

	void switchScreen(int i) {
		subScreens[subIndex].SetActive(false);
		subScreens[subIndex = i].SetActive(true);
		Sound.Play("Tap");
	}

	void showPopup(string text, System.Action yesFunc, System.Action noFunc) {
		popupText.text = text;
		popupYesFunc = yesFunc;
		popupNoFunc = noFunc;
		popup.SetActive(true);
		Sound.Play("Error");
	}

	void hidePopup() {
		popupYesFunc = null;
		popupNoFunc = null;
		popup.SetActive(false);
		Sound.Play("Tap");
	}

	/// <summary>
	/// Flips the song's saved flag: 1 becomes 0 and any other value becomes 1. The flag indexes
	/// checkMark, so the array needs entries 0 and 1, and child 1 of each song object holds the
	/// check image.
	/// </summary>
	public void ToggleSong(int songIndex) {
		string song = Music.SongList[songIndex];
		int val = Progress.Int("Song" + song) == 1 ? (0) : (1);
		Progress.Set("Song" + song, val);
		songObjects[songIndex].GetChild(1).GetComponent<RawImage>().texture = checkMark[val];
		Sound.Play("Tap");
	}

	public void PlaySong(int songIndex) {
		string song = Music.SongList[songIndex];
		Music.Stop();
		Music.Play(song);
	}

	/// <summary>
	/// Assumes Music.SongList has at least as many entries as songObjects and that each stored flag
	/// is a valid checkMark index.
	/// </summary>
	void InitSongList() {
		for (int i = 0; i < songObjects.Length; i++) {
			string song = Music.SongList[i];
			int val = Progress.Int("Song" + song);
			songObjects[i].GetChild(1).GetComponent<RawImage>().texture = checkMark[val];
		}
	}
}
