/*
 * Runs the calendar screen. It fills 36 day cells from the AlmanacData asset and shows the
 * top-eight standings. Start then moves the date marker forward one day at a time. On each day it
 * saves progress, refreshes the standings and queues the day's point changes. It then either
 * passes the day or waits for a yes/no answer through showChoice and Answer, which share the
 * callback field. The first accepted event stores its Dialogue name in Progress and, after a fade
 * to black, loads the Story scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Almanac : MonoBehaviour {
    #region variables
    [SerializeField] private Transform standings;
    [SerializeField] private RawImage background;
    [SerializeField] private Transform container;
    [SerializeField] private Transform currentDate;
    [SerializeField] private GameObject unrankedBar;
    [SerializeField] private BattleDatabase battleDatabase;
    [SerializeField] private AlmanacData data;
    [SerializeField] private GameObject questionContainer;
    [SerializeField] private Texture[] icons;
    [SerializeField] private Texture[] optionalIcons;
    [SerializeField] private Image fader;
    [SerializeField] private Transform[] bubbles;
    [SerializeField] private PauseMenu pauseMenu;

    private RawImage[] cells;
    #endregion

    private void Awake() {
        // The calendar art depends on the chosen character letter, e.g. Character "A" loads
        // Menu/calendar_A.
        background.texture = Resources.Load<Texture>("Menu/calendar_" + Progress.Get("Character").Val);

        // This needs at least 36 container children and 36 data entries. A cell whose
        // ShowOnlyOnVar is set but still zero keeps its scene defaults, because no texture is
        // given and it isn't enabled here.
        var count = 36;
        cells = new RawImage[count];
        for (var i = 0; i < count; i++) {
            var showVar = data.entries[i].ShowOnlyOnVar;
            var icon = container.GetChild(i).GetComponent<RawImage>();
            if (string.IsNullOrEmpty(showVar) || Progress.Int(showVar) > 0) {
                // Forced and optional events draw from separate icon sets, indexed by the entry's
                // Gfx value (Empty 0 through Tournament 3).
                var iconSet = data.entries[i].Force ? icons : optionalIcons;
                icon.texture = iconSet[(int) data.entries[i].Icon];
                icon.enabled = true;
            }
            cells[i] = icon;
        }

        refreshStandings();
        fader.gameObject.SetActive(true);
    }
    /// <summary>
    /// Rows come from SortedByRank in order. If the player hasn't appeared in the first seven
    /// panels, the eighth panel shows the player with the true rank and the unranked bar is turned
    /// on. For example, a player at rank index 11 is shown last as "12th".
    /// </summary>
    private void refreshStandings() {
        var ply = Progress.Standings.Get(Progress.String("Character"));
        var top = Progress.Standings.SortedByRank();
        
        // Clamp display to top 8
        var playerShown = false;
        for (var i = 0; i < 8; i++) {
            var row = top[i];
            playerShown |= row == ply;
            var rank = i;
            if (i == 7 && !playerShown) {
                row = ply;
                rank = Progress.Standings.RankOf(row.Name);
            }

            var chr = battleDatabase.FindCharacter(row.Name);
            // A character the player hasn't met yet shows as a black silhouette, with the name
            // hidden as "????".
            var met = Progress.Int("Met" + chr.gfxName) != 0;

            var panel = standings.GetChild(i);
            panel.GetComponent<Image>().color = chr.color;
            var icon = panel.transform.GetChild(0).GetComponent<RawImage>();
            icon.texture = Resources.Load<Texture>("Portraits/" + chr.gfxName + "_idle");
            icon.color = met ? Color.white : Color.black;
            panel.transform.GetChild(2).GetComponent<Text>().text = met ? chr.name : "????";

            // rank is zero-based, and rank + 1 is added as numbers before "th" is appended, so
            // rank 3 gives "4th".
            var ordinal = rank == 0 ? "1st" : rank == 1 ? "2nd" : rank == 2 ? "3rd" : rank + 1 + "th";
            panel.transform.GetChild(3).GetComponent<Text>().text = $"{ordinal} / {row.Points}p";
        }

        unrankedBar.SetActive(!playerShown);
    }
    /// <summary>
    /// A bubble is shown only for an entry with a name or description, and it is placed on day d's
    /// cell. Days 0 to 15 use bubbles[1] and later days use bubbles[0]. The return value tells
    /// Start whether to add the extra wait.
    /// </summary>
    private bool showBubble(AlmanacData.Entry e, int d) {
        if (!string.IsNullOrEmpty(e.Name) || !string.IsNullOrEmpty(e.Description)) {
            var bubble = bubbles[d < 16 ? 1 : 0];
            bubble.GetComponentInChildren<Text>().text = $"{e.Name}\n<color=#333>{e.Description.Replace("|", "\n")}</color>";
            bubble.transform.position = cells[d].transform.position;
            bubble.gameObject.SetActive(true);
            return true;
        }
        return false;
    }
    private System.Collections.IEnumerator Start() {
        // One frame passes before the cell positions are read for the date marker.
        yield return null;
        var day = Progress.Int("Date");
        currentDate.position = cells[day].transform.position;

        Music.Play("Setup");
        var time = 0f;
        var total = 0.8f;
        do {
            time += Time.deltaTime;
            fader.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0f), time / total);
            yield return null;
        } while (time < total);
        fader.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.8f);

        string nextScene = null;
        // Each pass handles one day. Progress is saved before Date is incremented, so the save
        // holds the day last reached.
        do {
            Progress.Save();
            refreshStandings();
            Progress.Set("Date", ++day);
            time = 0f;
            total = 0.5f;
            var startPos = currentDate.position;
            do {
                time += Time.deltaTime;
                currentDate.position = Utility.SmoothStep(startPos, cells[day].transform.position, time / total);
                yield return null;
            } while (time < total);
            var tile = data.entries[day];
            // QPString holds ';'-separated "name#points" pairs, e.g. "X#3;Y#5" queues 3 points for
            // X and 5 for Y.
            if (!string.IsNullOrEmpty(tile.QPString)) {
                var splits = tile.QPString.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (var split in splits) {
                    var parts = split.Split( new[] {'#'}, System.StringSplitOptions.RemoveEmptyEntries);
                    var name = parts[0];
                    var points = int.Parse(parts[1]);
                    Progress.QueueQP(name, points);
                }
            }
            // A day is passed over when it has no Dialogue, or when its ShowOnlyOnVar is set and
            // still zero. A hidden day shows no bubble at all.
            var skipToday = string.IsNullOrEmpty(tile.Dialogue);
            var hidden = !string.IsNullOrEmpty(tile.ShowOnlyOnVar) && Progress.Int(tile.ShowOnlyOnVar) == 0;
            skipToday |= hidden;
            if (!skipToday) {
                // result stays null until Answer invokes the callback, so the loop below polls it
                // each frame.
                bool? result = null;
                showChoice(tile.Force, (answer) => result = answer);
                showBubble(tile, day);
                while(result == null) {
                    yield return null;
                }
                // Accepting ends the day loop, with the tile's Dialogue stored for the Story
                // scene. Declining falls through to the normal 1.6-second pause.
                if(result.Value) {
                    nextScene = "Story";
                    Progress.Set("Dialogue", tile.Dialogue);
                    Sound.Play("Tap");
                    break;
                }
            } else if(!hidden && showBubble(tile, day)) {
                yield return new WaitForSeconds(1.2f);
            }
            yield return new WaitForSeconds(1.6f);
            bubbles[0].gameObject.SetActive(false);
            bubbles[1].gameObject.SetActive(false);
        } while (nextScene == null);

        Music.FadeOut();
        fader.gameObject.SetActive(true);
        time = 0f;
        total = 0.8f;
        do {
            time += Time.deltaTime;
            fader.color = Color.Lerp(new Color(0, 0, 0, 0f), Color.black, time / total);
            yield return null;
        } while (time < total);
        SceneManager.LoadScene(nextScene);
    }
    #region inputs
    /// <summary>
    /// Answer invokes the callback stored by showChoice and then clears it, so it belongs only to a
    /// question that is currently shown.
    /// </summary>
    public void Answer(bool val) {
        questionContainer.SetActive(false);
        callback.Invoke(val);
        callback = null;
    }
    public void PauseMenu() {
        pauseMenu.gameObject.SetActive(true);
        Sound.Play("Tap");
    }
    #endregion
    #region special
    private System.Action<bool> callback;
    /// <summary>
    /// When the event is forced, the title reads "Attend event!" and child index 2 of the question
    /// container is hidden.
    /// </summary>
    private void showChoice(bool force, System.Action<bool> callback) {
        this.callback = callback;
        questionContainer.transform.GetChild(0).GetComponent<Text>().text = force ? "Attend event!" : "Attend event?";
        questionContainer.transform.GetChild(2).gameObject.SetActive(!force);
        questionContainer.SetActive(true);
    }
    #endregion
}
