using UnityEngine;

/// <summary>
/// Items are referred to everywhere by their index in item, and saves store those indexes, so
/// reordering or inserting entries changes what existing saves hold.
/// </summary>
public class ItemDatabase : MonoBehaviour {
	[System.Serializable]
	public class Item {
		public string name = "";
		public string description = "";
		public string signature = "";	// used in melds
		public string recipe0 = "";	// "<signature>+<signature>" that melds into this item, "" = none
		public string recipe1 = "";
		public int gfx;	// frame in the item sheet
		public int hp;
		public int mp;
		public int atk;
		public int regen;	// -9..9 hp per round, 30 = magic shell
		public bool self;	// the player's own body
		public bool keyItem;	// can't be thrown away
		public SpecialData spell;
	}

	public Item[] item;

	// index of the item with that name (or else that signature), -1 (an empty slot) if there is none
	public int FindItem(string name) {
		// Every name is tried before any signature, so a name wins over an equal signature on
		// another item.
		for (int i = 0; i < item.Length; i++) {
			if (item[i].name == name) {
				return i;
			}
		}
		for (int i = 0; i < item.Length; i++) {
			if (item[i].signature == name) {
				return i;
			}
		}
		Debug.Log("Can't find item " + name);
		return -1;
	}
}
