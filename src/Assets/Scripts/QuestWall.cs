/*
 * Component that only stores an integer key; both of its Unity callbacks are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestWall : MonoBehaviour {
    public int key;

    void Awake () {
    }

    void FixedUpdate () {
    }
}
