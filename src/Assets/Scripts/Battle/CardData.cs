/*
 * Marks a card object and stores two integer coordinates, x and y.
 */
using UnityEngine;

public class CardData : MonoBehaviour {
	public int x;
	public int y;
}
