/*
 * Component that only stores two integers, cardx and cardy; its Unity callbacks are empty.
 */
using UnityEngine;

public class SenseData : MonoBehaviour {
    public int cardx;
    public int cardy;

    void Awake () {
    }

    void FixedUpdate () {
    }
}
