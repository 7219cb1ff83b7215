using UnityEngine;

// marks and slowly spins the control markers
public class VisualRotate : MonoBehaviour {
	public Vector3 speed = new Vector3(0f, 0f, 45f);	// degrees per second

	void Update() {
		transform.Rotate(speed * Time.deltaTime);
	}
}
