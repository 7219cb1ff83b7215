/*
 * On Awake, picks a sprite frame: kind 0 uses the gfx of the item found by itemSign, and kind 1
 * uses dataId plus one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuestThing : MonoBehaviour
{
	public int kind;
	public string itemSign = "";
	public int dataId;
	public ItemDatabase itm;

	public Sprite sp;
	public bool deleted;

	private void Awake()
	{
		// A sign of one character or fewer keeps the dataId already set.
		if (itemSign != null && kind != 2 && itemSign.Length > 1) dataId = itm.FindItem(itemSign);
		if (sp != null && kind == 0) sp.SetGfxFrame(itm.item[dataId].gfx, false, false, true);
		if (sp != null && kind == 1) sp.SetGfxFrame(1+dataId, false, false, true);
		if (sp == null) Debug.Log("UH-OH SPRITE!");
	}

	private void FixedUpdate()
	{
		
	}
}
