/*
 * Holds a serialized array of character records and looks them up by graphics name. Lookups take
 * the first matching entry, so a duplicate gfxName later in the array is never found.
 */
using UnityEngine;
using System;

public class BattleDatabase : MonoBehaviour {

	public enum SpecialCondition {
		never,
		randomRare,
		randomFrequent,
		always,
		risk,
		needFinalFruit,
		earlyRound,
		knowSkull,
		riskSafeCheck,
		lateRound,
		secondTurn,
		goodPeek,
		goodRestrict,
		secondTurnColor,
		hasManyStars,
		goodHaunt,
		isDamaged,

	}

	/// <summary>
	/// Linear scan of character; throws instead of returning null when no entry matches.
	/// </summary>
	public BattleObj FindCharacter(string gfxName) {
		foreach (BattleObj x in character) {
			if (x.gfxName == gfxName) {
				return x;
			}
		}
		throw new Exception("Can't find character with gfx name "+gfxName+" in battle database");
	}

	/// <summary>
	/// Same search as FindCharacter but yields the array index; for example, a match at the third
	/// entry returns 2.
	/// </summary>
	public int FindCharacterInt(string gfxName) {
		for(int i = 0; i < character.Length; i++) {
			if (character[i].gfxName == gfxName) {
				return i;
			}
		}
		throw new Exception("Can't find character with gfx name "+gfxName+" in battle database");
	}

	[Serializable]
	public class BattleObj {
		public string name;
		public string gfxName;
		public int senseType; 
		public int powerType;
		
		public SpecialGfx specialPrefab;
		
		public SpecialData special0;
		public SpecialData special1;
		
		
		public string talkCertain;
		public string talkDisappointed;
		
		public bool mildFear;
		public int fearThreshold;
		/// <summary>
		/// Defaults to 10 for records created without an explicit value.
		/// </summary>
		public int aiBaseRandom = 10;
		public bool aiScout;
		public bool aiHarass;
		public bool aiExtraHarass;
		public bool aiCrazy;
		public bool aiLucky;
		public bool aiDefensive;
		public bool aiStarChaser;
		public bool aiLikesEdge;
		/// <summary>
		/// Defaults to white when not set in the inspector.
		/// </summary>
		public Color color = Color.white;
		public SpecialCondition[] specialCondition; 
	
		public bool nonPlayable;
		public int battleSprite = 0;
		public bool idleWin;
	}

	[SerializeField]
	public BattleObj [] character;
}
