/*
 * Setup screen for an eight-entrant tournament. Each slot holds an AI setting and a character,
 * which advances one step at a time through the database and skips characters that are nonPlayable
 * or not met in Progress. Awake fills all eight slots before Start clears mute, so this setup
 * plays no tap. Done packs the slots into a new Tournament.Data, makes it current and loads the
 * Tournament scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuickTournamentMenu : MonoBehaviour
{
	[SerializeField] private BattleDatabase battleDatabase;
	[SerializeField] private RawImage[] portraitImages;
	[SerializeField] private RawImage[] smallSkillIcons;
	[SerializeField] private RawImage[] skillIcons;
	[SerializeField] private Text[] skillTitles;
	[SerializeField] private Text[] skillDescriptions;
	[SerializeField] private GameObject inspectWindow;
	private int gameMode;

	private bool mute = true;

	private void Start()
	{
		Screen.orientation = ScreenOrientation.Landscape;
		Music.Play("Setup");
		mute = false;
	}

	int[] aisettings = new int[8];
	/// <summary>
	/// Each portrait call advances by one before testing, so slot i first tries index i; slot 0
	/// starts from -1 to reach 0. When characters are skipped, a later slot can land on the same
	/// character as an earlier one.
	/// </summary>
	int[] characters = { -1, 0, 1, 2, 3, 4, 5, 6 };

	private void ai(int i, int ai)
	{
		aisettings[i] = ai;
		if (!mute)
			Sound.Play("Tap");
	}

	/// <summary>
	/// Each wrapper fixes the slot index passed to ai.
	/// </summary>
	public void AIOption0(int option)
	{ ai(0, option); }
	public void AIOption1(int option)
	{ ai(1, option); }
	public void AIOption2(int option)
	{ ai(2, option); }
	public void AIOption3(int option)
	{ ai(3, option); }
	public void AIOption4(int option)
	{ ai(4, option); }
	public void AIOption5(int option)
	{ ai(5, option); }
	public void AIOption6(int option)
	{ ai(6, option); }
	public void AIOption7(int option)
	{ ai(7, option); }

	private void portrait(int i)
	{
		int character = characters[i];
		do
		{
			character++;
			if (character >= battleDatabase.character.Length) character = 0;
		} while (battleDatabase.character[character].nonPlayable || Progress.Int("Met" + battleDatabase.character[character].gfxName) == 0);
		if (character >= battleDatabase.character.Length) character = 0;
		characters[i] = character;
		
		BattleDatabase.BattleObj bObj = battleDatabase.character[character];
		// Slot i uses small icons 2i and 2i + 1.
		setSkillIcon(smallSkillIcons[i * 2], bObj.special0.icon);
		setSkillIcon(smallSkillIcons[1 + i * 2], bObj.special1.icon);
		portraitImages[i].texture = Resources.Load<Texture>("Portraits/" + bObj.gfxName + "_idle");
		portraitImages[i].transform.parent.parent.GetChild(1).GetComponent<Image>().color = bObj.color;

		if (!mute)
			Sound.Play("Tap");
	}

	public void Portrait(int index)
	{ portrait(index); }

	public void Done()
	{
		Tournament.Data data = new Tournament.Data();
		Tournament.Current = data;
		// data is already Tournament.Current, so the competitors filled below are the ones the
		// current tournament holds.
		for (int i = 0; i < 8; i++)
		{
			// Pairs characters[i] with aisettings[i] as the i-th competitor.
			data.Competitors[i] = new Tournament.Data.Competitor(characters[i], aisettings[i]);
		}
		data.Setup(gameMode, true, false, 8, 3);

		Sound.Play("Tap");
		SceneManager.LoadScene("Tournament");
	}

	public void Return()
	{
		SceneManager.LoadScene("Title");
	}

	private void Awake()
	{
		for (int i = 0; i < 8; i++)
		{
			portrait(i);
		}
		// Slot 0 starts at AI setting 3 and the other seven slots at 1.
		AIOption0(3);
		AIOption1(1);
		AIOption2(1);
		AIOption3(1);
		AIOption4(1);
		AIOption5(1);
		AIOption6(1);
		AIOption7(1);
	}

	private void setSkillIcon(RawImage image, int iconIndex)
	{
		int iconX = iconIndex % 8;
		int iconY = iconIndex / 8;
		float iconSize = 0.125f;
		image.uvRect = new Rect(iconSize * iconX, 1 - iconSize * (iconY + 1), iconSize, iconSize);
	}

	public void HideInspector()
	{
		inspectWindow.SetActive(false);
		Sound.Play("Tap");
	}

	/// <summary>
	/// ci is a slot index, mapped to its character through characters.
	/// </summary>
	public void ShowInspector(int ci)
	{
		BattleDatabase.BattleObj bObj = battleDatabase.character[characters[ci]];
		setSkillIcon(skillIcons[0], bObj.special0.icon);
		setSkillIcon(skillIcons[1], bObj.special1.icon);
		skillTitles[0].text = bObj.special0.name;
		skillTitles[1].text = bObj.special1.name;
		skillDescriptions[0].text = bObj.special0.description.Replace('|', '\n');
		skillDescriptions[1].text = bObj.special1.description.Replace('|', '\n');
		inspectWindow.SetActive(true);
		Sound.Play("Tap");
	}

	public void SetGameMode(int mode)
	{
		gameMode = mode;
		Sound.Play("Tap");
	}
}
