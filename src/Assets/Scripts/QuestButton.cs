/*
 * Marks a collider as clickable; QuestEnd checks raycast hits for this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestButton : MonoBehaviour {

	public int key;
	public bool keyLock;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
