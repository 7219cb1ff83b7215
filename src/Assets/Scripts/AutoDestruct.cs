/*
 * Destroys its game object on the time-th physics step, or the first if time starts at one or
 * less.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour {
	public int time;
	
	// Use this for initialization
	void Awake () {
	}
	
	void FixedUpdate () {
		time--;
		if (time < 1){
			Destroy(gameObject);
		}
			
	}
}
