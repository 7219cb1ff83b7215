/*
 * Setup screen for a single match. Buttons cycle the score limit, the player and opponent
 * characters, the AI setting, star power and game mode, and Done copies these choices into the
 * shared MainData before loading a battle scene. Character cycling wraps around the database and
 * skips characters marked nonPlayable or whose Met flag in Progress is 0. mute stays true through
 * Start, so the initial selections make no tap sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuickGameMenu : MonoBehaviour
{
	[SerializeField] private Text pointText;
	[SerializeField] private BattleDatabase battleDatabase;
	[SerializeField] private RawImage playerImage;
	[SerializeField] private RawImage opponentImage;
	[SerializeField] private RawImage[] smallSkillIcons = null;

	private int playerCharacter;
	private int opponentCharacter;
	[SerializeField] private RawImage starPowerCheckmark;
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
		// The player starts at 1, so stepping left tries index 0 first; the opponent starts at 0,
		// so stepping right tries index 1 first.
		playerCharacter = 1;
		PlayerLeft();
		OpponentRight();
		mute = false;
	}

	[SerializeField] private int[] points = { 5, 10, 15, 20, 30, 50 };
	private int pointIndex = 1;

	public int Points { get { return points[pointIndex]; } }
	
	private void setPoints(int newIndex)
	{
		pointIndex = newIndex;

		// Wraps both ways: with six values, stepping left from index 0 goes to 5 (50 points), and
		// stepping right from 5 goes back to 0.
		if (pointIndex < 0) pointIndex = points.Length - 1;
		if (pointIndex >= points.Length) pointIndex = 0;

		pointText.text = Points.ToString();

		if (!mute)
			Sound.Play("Tap");
	}

	public void PointsLeft()
	{ setPoints(pointIndex - 1); }

	public void PointsRight()
	{ setPoints(pointIndex + 1); }

	private void setPlayer(int indexChange)
	{
		// The index moves before the test, so each call leaves the current index; the loop ends
		// only on a character that is playable and met.
		do
		{
			playerCharacter += indexChange;
			if (playerCharacter < 0) playerCharacter = battleDatabase.character.Length - 1;
			if (playerCharacter >= battleDatabase.character.Length) playerCharacter = 0;
			
		} while (battleDatabase.character[playerCharacter].nonPlayable || Progress.Int("Met" + battleDatabase.character[playerCharacter].gfxName) == 0);
		BattleDatabase.BattleObj bObj = battleDatabase.character[playerCharacter];
		playerImage.texture = Resources.Load<Texture>("Portraits/" + bObj.gfxName + "_idle");
		// Tints the second child of the portrait's grandparent with the character's color.
		playerImage.transform.parent.parent.GetChild(1).GetComponent<Image>().color = bObj.color;
		// Slots 0 and 1 of smallSkillIcons belong to the player, and slots 2 and 3 to the
		// opponent.
		setSkillIcon(smallSkillIcons[0], bObj.special0.icon);
		setSkillIcon(smallSkillIcons[1], bObj.special1.icon);
		if (!mute)
			Sound.Play("Tap");
	}

	private void setOpponent(int indexChange)
	{
		do
		{
			opponentCharacter += indexChange;
			if (opponentCharacter < 0) opponentCharacter = battleDatabase.character.Length - 1;
			if (opponentCharacter >= battleDatabase.character.Length) opponentCharacter = 0;
		} while (battleDatabase.character[opponentCharacter].nonPlayable || Progress.Int("Met" + battleDatabase.character[opponentCharacter].gfxName) == 0);
		BattleDatabase.BattleObj bObj = battleDatabase.character[opponentCharacter];
		opponentImage.texture = Resources.Load<Texture>("Portraits/" + bObj.gfxName + "_idle");
		opponentImage.transform.parent.parent.GetChild(1).GetComponent<Image>().color = bObj.color;
		setSkillIcon(smallSkillIcons[2], bObj.special0.icon);
		setSkillIcon(smallSkillIcons[3], bObj.special1.icon);
		if (!mute)
			Sound.Play("Tap");
	}

	public void PlayerLeft()
	{ setPlayer(-1); }

	public void PlayerRight()
	{ setPlayer(1); }

	public void OpponentLeft()
	{ setOpponent(-1); }

	public void OpponentRight()
	{ setOpponent(1); }

	private int aiSetting = 1;
	/// <summary>
	/// Done loads Battle for values below 4 and SplitBattle for 4; any larger value loads no scene.
	/// </summary>
	public void AISettings(int option)
	{
		aiSetting = option;
		if (!mute)
			Sound.Play("Tap");
	}

	private bool starPower = true;

	public void StarPower()
	{
		starPower = !starPower;
		starPowerCheckmark.enabled = starPower;
		if (!mute)
			Sound.Play("Tap");
	}

	public void Done()
	{
		MainData mD = Utility.MainData;
		mD.Clear();
		mD.scoreLimit = Points;
		mD.difficulty = aiSetting;
		mD.chara[0] = playerCharacter;
		mD.chara[1] = opponentCharacter;
		mD.music = "Playlist";
		mD.quickGame = true;
		mD.ruleSet = gameMode;

		// noPowers is only set here and never cleared, so with star power on it keeps the value it
		// has after Clear.
		if (!starPower)
			mD.noPowers = true;

		if (aiSetting < 4)
			SceneManager.LoadScene("Battle");
		if (aiSetting == 4)
			SceneManager.LoadScene("SplitBattle");
	}

	public void Return()
	{
		SceneManager.LoadScene("Title");
	}

	/// <summary>
	/// Maps an index into an 8 by 8 icon sheet: the column is index % 8 and the row is index / 8
	/// counted from the top, while UV y runs from the bottom. Index 10 gives column 2, row 1 and
	/// the rect (0.25, 0.75, 0.125, 0.125).
	/// </summary>
	private void setSkillIcon(RawImage image, int iconIndex)
	{
		int iconX = iconIndex % 8;
		int iconY = iconIndex / 8;
		float iconSize = 0.125f;
		image.uvRect = new Rect(iconSize * iconX, 1 - iconSize * (iconY + 1), iconSize, iconSize);
	}

	private void showInspect(int character)
	{
		BattleDatabase.BattleObj bObj = battleDatabase.character[character];
		setSkillIcon(skillIcons[0], bObj.special0.icon);
		setSkillIcon(skillIcons[1], bObj.special1.icon);
		skillTitles[0].text = bObj.special0.name;
		skillTitles[1].text = bObj.special1.name;
		// A '|' in a description becomes a line break.
		skillDescriptions[0].text = bObj.special0.description.Replace('|', '\n');
		skillDescriptions[1].text = bObj.special1.description.Replace('|', '\n');
		inspectWindow.SetActive(true);
		if (!mute)
			Sound.Play("Tap");
	}

	public void HideInspect()
	{
		inspectWindow.SetActive(false);
		if (!mute)
			Sound.Play("Tap");
	}

	public void InspectLeft(){showInspect(playerCharacter);}
	public void InspectRight(){showInspect(opponentCharacter);}

	public void SetGameMode(int mode)
	{
		gameMode = mode;
	}
}
