/*
 * Swings its object sideways around the spot it held when enabled, and puts it back there when
 * disabled.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour {
	public float amount = 4f;
	public float speed = 12f;
	private Vector3 home;
	private float time;
	private bool wiggling;

	void OnEnable() {
		home = transform.localPosition;
		time = 0f;
		wiggling = true;
	}

	void Update() {
		time += Time.deltaTime;
		// x swings within ±amount of home.
		transform.localPosition = home + new Vector3(Mathf.Sin(time * speed) * amount, 0f, 0f);
	}

	void OnDisable() {
		if (wiggling) {
			transform.localPosition = home;
			wiggling = false;
		}
	}
}
