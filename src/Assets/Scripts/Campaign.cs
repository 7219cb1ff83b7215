/*
 * Plays a scripted Dialogue scene. Start creates the Dialogue subclass named by the "Dialogue"
 * progress value and drives its Run enumerator one step per MoveNext. After each step it applies
 * any requested fade, backdrop, sprite and thought overlay, then types the step's text. It then
 * waits for a tap or one of three choices before advancing. The input handlers only set the tap
 * and choice fields that Start polls. When Run finishes, a pending fade plays and the dialogue's
 * SceneToLoad is loaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Campaign : MonoBehaviour {
    #region variables
    [SerializeField] private Image fader;
    [SerializeField] private RawImage sprite;
    [SerializeField] private RawImage backdrop;
    [SerializeField] private Image backdropFader;
    [SerializeField] private Text text;
    [SerializeField] private Text godText;
    [SerializeField] private Text nameText;
    [SerializeField] private Image thinkFader;
    [SerializeField] private Image tapInput;
    [SerializeField] private GameObject choiceInput;
    [SerializeField] private Texture nullTexture;
    [SerializeField] private AudioSource[] textSources;
    [SerializeField] private PauseMenu pauseMenu;
    [SerializeField] private Font measureFont;
    [SerializeField] private BattleDatabase battleDatabase;
    private bool tap;
    private int? choice;
    private bool think;
    private int writeTick;
    public static Texture NullTexture {
        get; private set;
    }
    [SerializeField]
    private int nlwidth = 784;  // width of container
    #endregion

    private void Awake() {
        NullTexture = nullTexture;
        text.text = godText.text = string.Empty;
        fader.color = new Color(0, 0, 0, 1f);
        // Waits in write are counted in frames, so at 60 fps charWait's 2 frames come to about 33
        // ms per letter.
        Application.targetFrameRate = 60;
    }
    private IEnumerator Start() {
        // The progress value must be a type name that Type.GetType can resolve, such as
        // "Beginning", and the type needs a public parameterless constructor.
        var dialogue = (Dialogue) System.Activator.CreateInstance(System.Type.GetType(Progress.String("Dialogue")));
        dialogue.BattleDatabase = battleDatabase;
        var routine = dialogue.Run();
        // The first MoveNext runs Run up to its first yield, which sets up the opening step before
        // the screen fades in.
        if(!routine.MoveNext()) {
            throw new System.Exception("Dialogue needs at least one step in run.");
        }
        if (dialogue.BackdropRequest != null) {
            while (!dialogue.BackdropRequest.isDone) {
                yield return null;
            }
        }
        if(dialogue.SpriteRequest != null) {
            while (!dialogue.SpriteRequest.isDone) {
                yield return null;
            }
        }
        backdrop.texture = dialogue.Backdrop;
        // A null Sprite falls back to nullTexture, which refreshName and Update treat as no
        // character shown.
        sprite.texture = dialogue.Sprite ?? nullTexture;
        refreshName();
        yield return StartCoroutine(fade());  // scene should start with a faded screen
        do {
            // Fade and FadeTime are cleared after use, so each requested fade runs once.
            if (dialogue.Fade != null) {
                yield return StartCoroutine(fade(dialogue.Fade.Value, dialogue.FadeTime));
                dialogue.Fade = null;
                dialogue.FadeTime = null;
            }
            // If a request is still set on the first step, the swap finds the texture already in
            // place and returns at once.
            if(dialogue.BackdropRequest != null) {
                while (!dialogue.BackdropRequest.isDone) {
                    yield return null;
                }
                yield return StartCoroutine(swapBackdrop(dialogue.Backdrop));
            }
            if(dialogue.SpriteRequest != null) {
                while (!dialogue.SpriteRequest.isDone) {
                    yield return null;
                }
                yield return StartCoroutine(swapSprite(dialogue.Sprite));
            }

            // The thought overlay animates only when its state changes, judged by whether
            // thinkFader is active.
            if(dialogue.Think && !thinkFader.gameObject.activeSelf) {
                yield return StartCoroutine(thinkFade(true));
            } else if(!dialogue.Think && thinkFader.gameObject.activeSelf) {
                yield return StartCoroutine(thinkFade(false));
            }
            if (!string.IsNullOrEmpty(dialogue.Text)) {
                yield return StartCoroutine(write(dialogue.Text, dialogue.TextStyle == Dialogue.TextType.God));
            }

            // Tap and Choose block until the matching handler sets tap or choice. Any other Input
            // value moves on after one frame.
            switch(dialogue.Input) {
                case Dialogue.Action.Tap:
                    tapInput.gameObject.SetActive(true);
                    tap = false;
                    while (!tap) {
                        yield return null;
                    }
                    text.text = godText.text = string.Empty;
                    tapInput.gameObject.SetActive(false);
                    break;
                case Dialogue.Action.Choose:
                    choiceInput.gameObject.SetActive(true);
                    var labels = choiceInput.GetComponentsInChildren<Text>();
                    // Exactly three buttons are filled from Choices, so Choices must hold at least
                    // three entries. A button with an empty label is disabled.
                    for (var i = 0; i < 3; i++) {
                        var lb = dialogue.Choices[i];
                        labels[i].text = lb;
                        labels[i].GetComponentInParent<Button>().enabled = !string.IsNullOrEmpty(lb);
                    }
                    choice = null;
                    while (!choice.HasValue) {
                        yield return null;
                    }
                    // The picked index, 0 to 2, is handed back to the dialogue so Run can branch
                    // on it when resumed.
                    dialogue.choice = choice.Value;
                    choiceInput.gameObject.SetActive(false);
                    break;
            }
            yield return null;
        } while (routine.MoveNext());

        if (dialogue.Fade != null) {
            yield return StartCoroutine(fade(dialogue.Fade.Value, dialogue.FadeTime));
            dialogue.Fade = null;
            dialogue.FadeTime = null;
        }

        if (!string.IsNullOrEmpty(dialogue.SceneToLoad)) {
            Resources.UnloadUnusedAssets();
            SceneManager.LoadScene(dialogue.SceneToLoad);
        } else {
            throw new System.Exception("End of dialog must end in scene change!");
        }
    }

    #region input detection
    public void Tap() { tap = true; }
    public void FirstChoice() { choice = 0; }
    public void SecondChoice() { choice = 1; }
    public void ThirdChoice() { choice = 2; }
    #endregion

    #region actions
    /// <summary>
    /// Fades the full-screen fader between black and clear over time seconds, 0.8 by default. After
    /// fading to black the fader stays active, so the screen stays covered; after fading to clear
    /// it is hidden.
    /// </summary>
    private IEnumerator fade(bool toBlack = false, float? time = null) {
        fader.gameObject.SetActive(true);
        var c = 0f;
        var t = time.HasValue ? time.Value : 0.8f;
        do {
            c += Time.deltaTime;
            fader.color = Color.Lerp(new Color(0, 0, 0, toBlack ? 0f : 1), new Color(0f, 0f, 0f, toBlack ? 1f : 0f),
                c / t);
            yield return null;
        } while (c < t);
        fader.gameObject.SetActive(toBlack);
    }
    private IEnumerator swapBackdrop(Texture bg) {
        if (bg == null) bg = nullTexture;
        var old = backdrop.texture;
        if (old == bg) yield break;
        backdrop.texture = bg;
        yield return null;
    }
	/// <summary>
	/// The speaker name is the sprite texture name up to the first '_', so a texture named
	/// "C_angry" passes "C" to TranslateName. With nullTexture the name is blank.
	/// </summary>
	private void refreshName() {
        nameText.text = sprite.texture == NullTexture ? string.Empty :
            Utility.TranslateName(sprite.texture.name.Split('_')[0]);
    }
    private IEnumerator swapSprite(Texture spr) {
        if (spr == null) spr = nullTexture;
        var old = sprite.texture;
        if (old == spr) yield break;
        sprite.texture = spr;
		refreshName();
        yield return null;
    }

    private Font font { get { return measureFont; } }

    /// <summary>
    /// Sums measureFont glyph advances while skipping the four control characters, so forceNewLines
    /// can measure the part of a word carried onto a new line.
    /// </summary>
    private int widthOfWord(string word) {
        var x = 0;
        foreach(var c in word) {
            switch (c) {
                case '^':  // these are control codes, no width.
                case '_':
                case '$':
                case '�':
                    break;
                default:
                    CharacterInfo ch;
                    font.GetCharacterInfo(c, out ch);
                    x += ch.advance;
                    break;
            }
        }
        return x;
    }

    // instead of breaking the string down into words, use a tabwriter approach, where we go forward a character at a
    // time
    private string forceNewLines(string str) {
        // x is the pixel width of the current line: '$' and the break marker reset it, and '^' and
        // '_' add nothing. When a glyph pushes x past nlwidth, the last space already written
        // becomes the break marker. x then restarts at the width of the text after that space. For
        // example, a line at 780 plus a 10-pixel glyph reaches 790 and breaks at the previous
        // space.
        var x = 0f;
        var strf = string.Empty;
        foreach (var c in str) {
            switch(c) {
                case '$':
                case '�':
                    x = 0f;
                    break;
                case '^':
                case '_':
                    break;
                default:
                    CharacterInfo ch;
                    font.GetCharacterInfo(c, out ch);
                    x += ch.advance;
                    if (x > nlwidth) {
                        var lastSpaceInd = strf.LastIndexOf(' ');
                        strf = Utility.ReplaceAt(strf, lastSpaceInd, '�');
                        x = widthOfWord(strf.Substring(lastSpaceInd + 1));
                    }
                    break;
            }
            strf += c;
        }
        return strf;
    }

    // short pause between letters
    private int charWait { get { return 2; } }
    // little longer to let \n fully write out
    private int lineWait { get { return 21; } }
    // pause at _
    private int pauseWait { get { return 12; } }

    /// <summary>
    /// %N becomes the player name, and lines are wrapped before "$$" collapses to one '$'. A break
    /// marker adds a newline with a short wait, and '$' adds a newline with a lineWait pause. '_'
    /// pauses pauseWait frames, and '^' starts fast mode, where letters add no wait until the next
    /// '$' or '_'. For example, "^You __^idiots" shows "You" at once, pauses 24 frames, types the
    /// space at charWait, then shows "idiots" at once.
    /// </summary>
    private IEnumerator write(string str, bool god = false) {
        var s = string.Empty;
        str = str.Replace("%N", Progress.Name);
        str = forceNewLines(str);
        str = str.Replace("$$", "$");
        var fastmode = false;
        var txi = 0;
        var waitFrames = 0;
        var skip = false;
        foreach (var c in str) {
            switch (c) {
                case '�':
                    s += "\n";
                    waitFrames = charWait;
                    break;
                case '$':
                    fastmode = false;
                    s += "\n";
                    waitFrames = lineWait;
                    break;
                case '_':
                    fastmode = false;
                    waitFrames = pauseWait;
                    break;
                case '^':
                    fastmode = true;
                    waitFrames = 0;
                    break;
                default:
                    if (c != ' ') {
                        textSources[(txi++) & 1].Play();
                        ++writeTick;
                    }
                    s += c;
                    if (god) godText.text = s;
                    else text.text = s;
                    if (!fastmode) waitFrames = charWait;
                    break;
            }
            // Holding the left mouse button during any wait sets skip, and the rest of the string
            // is then written without waits.
            while (!skip && waitFrames-- > 0) {
                if (Input.GetMouseButton(0)) skip = true;
                yield return null;
            }
            waitFrames = 0;
        }
    }

    /// <summary>
    /// Raises the overlay's alpha to 0.4 over 0.4 seconds, or lowers it to 0 over 0.2 seconds and
    /// then hides it.
    /// </summary>
    private IEnumerator thinkFade(bool fadeIn) {
        thinkFader.gameObject.SetActive(true);
        var c = 0f;
        var t = fadeIn ? .4f : .2f;
        var amount = .4f;
        do {
            c += Time.deltaTime;
            var col = thinkFader.color;
            col.a = Mathf.Lerp(fadeIn ? 0 : amount, fadeIn ? amount : 0, c / t);
            thinkFader.color = col;
            yield return null;
        } while (c < t);
        if (!fadeIn) {
            thinkFader.gameObject.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Darkens the backdrop while a character sprite is shown and lightens it when none is. Alpha
    /// moves one unit per second and is clamped to 0 to 0.33, so a full change takes about a third
    /// of a second.
    /// </summary>
    private void Update() {
        var col = backdropFader.color;
        if (sprite.texture == nullTexture) {
            col.a -= Time.deltaTime;
        } else {
            col.a += Time.deltaTime;
        }
        if (col.a < 0) col.a = 0;
        if (col.a > 0.33f) col.a = 0.33f;
        backdropFader.color = col;
    }
    public void PauseMenu() {
        pauseMenu.gameObject.SetActive(true);
        Sound.Play("Tap");
    }
}
