/*
 * Character selection for four characters, A to D. Selecting a slot highlights it and reveals the
 * next button. Done turns the stored index into a letter, and proceed writes the starting progress
 * values, saves and loads the Story scene. Skill icons for each character's two specials are cut
 * from an 8×8 icon sheet.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelect : MonoBehaviour {
    [SerializeField] private BattleDatabase battleDatabase;
    [SerializeField] private RawImage[] icons;
    [SerializeField] private Image[] bgColors;
    [SerializeField] private GameObject next;
    [SerializeField] private RawImage[] skillIcons;
    [SerializeField] private Text[] skillTitles;
    [SerializeField] private Text[] skillDescriptions;
    [SerializeField] private GameObject inspectWindow;

    /// <summary>
    /// -1 means nothing is picked yet, and Done does nothing until a slot is selected.
    /// </summary>
    private int selectionIndex = -1;

    private void Awake() {
        for(var i = 0; i < 4; i++) {
            bgColors[i].color = getColor(i);
        }
    }
    private void Start() {
        Music.Play("Setup");
        // icons holds two entries per character, in database order.
        setSkillIcon(icons[0], battleDatabase.character[0].special0.icon);
        setSkillIcon(icons[1], battleDatabase.character[0].special1.icon);
        setSkillIcon(icons[2], battleDatabase.character[1].special0.icon);
        setSkillIcon(icons[3], battleDatabase.character[1].special1.icon);
        setSkillIcon(icons[4], battleDatabase.character[2].special0.icon);
        setSkillIcon(icons[5], battleDatabase.character[2].special1.icon);
        setSkillIcon(icons[6], battleDatabase.character[3].special0.icon);
        setSkillIcon(icons[7], battleDatabase.character[3].special1.icon);
    }

    private Color getColor(int i) {
        return battleDatabase.character[i].color;
    }

    private void select(int index) {
        for(var i = 0; i < 4; i++) {
            // Only the selected slot wiggles and has its first two children drawn white; the other
            // slots are drawn black.
            bgColors[i].transform.parent.GetComponent<Wiggle>().enabled = i == index;
            bgColors[i].transform.parent.GetChild(0).GetComponent<Image>().color = i == index ? Color.white : Color.black;
            bgColors[i].transform.parent.GetChild(1).GetComponent<Image>().color = i == index ? Color.white : Color.black;
        }
        selectionIndex = index;
        next.SetActive(true);
        Sound.Play("Tap");
    }
    public void SelectA() {
        select(0);
    }
    public void SelectB() {
        select(1);
    }
    public void SelectC() {
        select(2);
    }
    public void SelectD() {
        select(3);
    }

    /// <summary>
    /// Resets the four flags to 0 and sets the one matching the letter to 1: A to Line, B to Heart,
    /// C to Lightning, D to Flower. The stored letter also picks Almanac's calendar art.
    /// </summary>
    private void proceed(char selection) {
        Progress.Set("Character", selection.ToString());
        Progress.Set("Line", 0);
        Progress.Set("Heart", 0);
        Progress.Set("Lightning", 0);
        Progress.Set("Flower", 0);
        switch(selection) {
            case 'A':
                Progress.Set("Line", 1);
                break;
            case 'B':
                Progress.Set("Heart", 1);
                break;
            case 'C':
                Progress.Set("Lightning", 1);
                break;
            case 'D':
                Progress.Set("Flower", 1);
                break;
        }
        Progress.Save();
        SceneManager.LoadScene("Story");
    }
    /// <summary>
    /// Picks one cell of an 8×8 sheet. The UV origin is the bottom left, so row 0 is the top strip.
    /// For example, index 10 gives column 2, row 1 and Rect(0.25, 0.75, 0.125, 0.125).
    /// </summary>
    private void setSkillIcon(RawImage image, int iconIndex) {
        var x8 = iconIndex % 8;
        var y8 = iconIndex / 8;
        var unit = 0.125f; // 1/8th
        image.uvRect = new Rect(unit * x8, 1f - (unit * (y8 + 1)), unit, unit);
    }
    private void showInspect(int character) {
        var c = battleDatabase.character[character];
        setSkillIcon(skillIcons[0], c.special0.icon);
        setSkillIcon(skillIcons[1], c.special1.icon);
        skillTitles[0].text = c.special0.name;
        skillTitles[1].text = c.special1.name;
        // A '|' in a description becomes a line break.
        skillDescriptions[0].text = c.special0.description.Replace('|', '\n');
        skillDescriptions[1].text = c.special1.description.Replace('|', '\n');
        inspectWindow.SetActive(true);
        Sound.Play("Tap");
    }
    public void HideInspect() {
        inspectWindow.SetActive(false);
        Sound.Play("Tap");
    }
    public void Inspect(int i) {
        showInspect(i);
    }
    public void Done() {
        switch(selectionIndex) {
            case 0:
                proceed('A');
                break;
            case 1:
                proceed('B');
                break;
            case 2:
                proceed('C');
                break;
            case 3:
                proceed('D');
                break;
        }
    }
}
