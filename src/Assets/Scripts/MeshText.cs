/*
 * Holds the text to show, with '|' as line breaks, and scales its object by size.
 */
using UnityEngine;

public class MeshText : MonoBehaviour {
	public string text = "";	// what is shown, '|' turned into '\n'
	public float size = 1f;
	private Vector3 baseScale;
	private bool baseKnown;

	public void Write(string text, float size = 1f) {
		// The base scale is captured once, so repeated sizes don't compound.
		if (!baseKnown) {
			baseScale = transform.localScale;
			baseKnown = true;
		}
		this.text = text == null ? "" : text.Replace('|', '\n');
		this.size = size;
		transform.localScale = baseScale * size;
	}
}
