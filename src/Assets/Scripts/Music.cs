/*
 * Plays background music through one lazily created object that DontDestroyOnLoad keeps across
 * scene loads, driven only through the static methods. A named song loops, while "Playlist" picks
 * a random song from those whose saved "Song" value is 1, and Update starts another when a track
 * ends. The source volume is the saved setting times the volume passed to Play times a fade
 * factor. FadeOut lowers that factor to zero over one second, and then the music stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class Music : MonoBehaviour {
	public static readonly string[] SongList = {
		"Strange", "Shady", "Morning", "Waltz", "Setup", "Candy", "Alien", "Runner", "Cult",
		"LetsDoThis", "Attitude", "Explanation", "Skulls", "Psyche", "HiddenElectro", "Psyche_8bit", "TechnoKoto_8bit"
	};
	const string playlist = "Playlist";	// plays the songs marked "Song<name>" in the song list
	const float fadeTime = 1f;

	private static Music _instance;
	AudioSource source;
	float volume;
	float clipVolume = 1f;
	float fade = 1f;
	bool fading;
	bool paused;
	string current;	// what was asked for: a song or "Playlist"
	string song;	// the song the source holds, null when stopped

	static Music instance {
		get {
			if (_instance == null) {
				GameObject g = new GameObject("Music");
				DontDestroyOnLoad(g);
				_instance = g.AddComponent<Music>();
			}
			return _instance;
		}
	}

	public static float Volume {
		get { return instance.volume; }
		set {
			instance.volume = value;
			instance.apply();
		}
	}

	void Awake() {
		source = gameObject.AddComponent<AudioSource>();
		// The saved setting is in tenths: a stored 7 gives a volume of 0.7.
		volume = Progress.Int("MusicVolume") * 0.1f;
	}

	void Update() {
		if (fading) {
			fade -= Time.deltaTime / fadeTime;
			if (fade <= 0f) {
				stop();
			} else {
				apply();
			}
		} else if (current == playlist && song != null && !paused && !source.isPlaying) {
			start(nextPlaylistSong());
		}
	}

	public static void Play(string song, float volume = 1f) {
		Music m = instance;
		if (string.IsNullOrEmpty(song)) {
			m.stop();
			return;
		}
		m.clipVolume = volume;
		// Asking again for the current choice doesn't restart it.
		if (song == m.current && m.song != null) {
			// already playing: keep it going, and take back a fade or pause
			m.fading = false;
			m.fade = 1f;
			m.apply();
			Resume();
			return;
		}
		m.current = song;
		m.start(song == playlist ? m.nextPlaylistSong() : song);
	}

	public static void FadeOut() {
		Music m = instance;
		if (m.song != null) {
			m.fading = true;
		}
	}

	public static void Stop() {
		instance.stop();
	}

	public static void Pause() {
		Music m = instance;
		if (m.song != null && !m.paused) {
			m.paused = true;
			m.source.Pause();
		}
	}

	public static void Resume() {
		Music m = instance;
		if (m.paused) {
			m.paused = false;
			m.source.UnPause();
		}
	}

	void start(string name) {
		AudioClip clip = Resources.Load<AudioClip>("Music/" + name);
		if (clip == null) {
			Debug.Log("Couldn't find music: " + name);
			stop();
			return;
		}
		song = name;
		fading = false;
		fade = 1f;
		paused = false;
		source.Stop();
		source.clip = clip;
		// Single songs loop, and playlist tracks must end for Update to move on.
		source.loop = current != playlist;
		apply();
		source.Play();
	}

	void stop() {
		source.Stop();
		source.clip = null;
		song = null;
		// Clearing current means a later Play of the same name starts from the beginning.
		current = null;
		fading = false;
		fade = 1f;
		paused = false;
	}

	void apply() {
		source.volume = volume * clipVolume * fade;
	}

	// a random marked song, not the one just played; the whole list when none is marked
	string nextPlaylistSong() {
		List<string> songs = new List<string>();
		foreach (string s in SongList) {
			if (Progress.Int("Song" + s) == 1) {
				songs.Add(s);
			}
		}
		if (songs.Count == 0) {
			songs.AddRange(SongList);
		}
		if (songs.Count > 1) {
			// Drops the current song when there is another choice: with Waltz and Candy marked
			// while Waltz plays, Candy is picked.
			songs.Remove(song);
		}
		return songs[Random.Range(0, songs.Count)];
	}
}
