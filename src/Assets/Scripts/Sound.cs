/*
 * Plays audio clips loaded from Resources under "Sound/" through a singleton that is created on
 * first use, kept across scene loads, and owns three child AudioSources. Play takes a source from
 * Get, which prefers an idle one and otherwise reuses the one started earliest. Each source's
 * volume is the global Volume times the per-call volume. Setting Volume rescales only sources that
 * are still playing, using the per-call volume stored on each. The global volume starts from the
 * saved "SoundVolume" setting times 0.1, so a stored 7 gives 0.7.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
    /// <summary>
    /// Pairs an AudioSource with the time Play last started it and the volume passed to Play, so
    /// Get can find the earliest one and Volume can rescale it.
    /// </summary>
    private class Source {
        public AudioSource AudioSource;
        public float Timestamp;
        public float ClipVolume;

        public Source(AudioSource s) {
            AudioSource = s;
            Timestamp = 0f;
        }
        
        public bool InUse {
            get { return AudioSource.isPlaying; }
        }
    }

    const int numSources = 3;
    private static Sound _instance;
    Source[] sources;
    static float _volume;

    static Sound instance {
        get {
            // AddComponent runs Awake straight away on this new active GameObject, so sources
            // exists before any caller uses instance.
            if (_instance == null) {
                GameObject g = new GameObject("Sound");
                DontDestroyOnLoad(g);
                _instance = g.AddComponent<Sound>();
            }

            return _instance;
        }
    }

    public static float Volume {
        get { return _volume; }
        set {
            _volume = value;
            foreach (Source source in instance.sources)
            {
                if (source.InUse)
                {
                    source.AudioSource.volume = value * source.ClipVolume;
                }
            }
        }
    }

    void Awake () {
        sources = new Source[numSources];
        for (int i = 0; i < numSources; i++) {
            var obj = new GameObject("Sound Source " + (i+1));
            var s = obj.AddComponent<AudioSource>();
            obj.transform.SetParent(transform);
            sources[i] = new Source(s);
        }

        _volume = Progress.Int("SoundVolume") * 0.1f;
    }

    /// <summary>
    /// Returns the first idle source in array order; only when all are playing does it reuse the
    /// one with the smallest Timestamp, e.g. timestamps 2.0, 1.5 and 3.0 select index 1.
    /// </summary>
    Source Get() {
        int selected = 0;
        
        float oldest = float.MaxValue;
        for (int i = 0; i < sources.Length; i++) {
            var source = sources[i];
            if (source.InUse) {
                if (source.Timestamp < oldest) {
                    oldest = source.Timestamp;
                    selected = i;
                }
            } else {
                return source;
            }   
        }

        return sources[selected];
    }

    public static void Play (string soundId, float volume = 1f, float delay = 0f) {
        // A null or empty id, or a clip that fails to load, returns without touching any source; a
        // failed load also logs the id.
        if (string.IsNullOrEmpty(soundId))
            return;
        
        var c = Resources.Load<AudioClip>("Sound/"+soundId);
        if (c == null) {
            Debug.Log("Couldn't find sound: " + soundId);
            return;
        }

        var source = instance.Get();
        // The timestamp is the call time, even when playback is delayed.
        source.Timestamp = Time.time;
        source.AudioSource.clip = c;
        source.ClipVolume = volume;
        // E.g. Volume 0.7 and volume 0.5 give 0.35.
        source.AudioSource.volume = Volume * volume;
        source.AudioSource.loop = false;
        if (delay == 0f) {
            source.AudioSource.Play();
        } else {
            source.AudioSource.PlayDelayed(delay);
        }
    }
}
