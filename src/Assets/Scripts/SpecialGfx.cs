/*
 * Component that only holds a Renderer and two MeshText references; its callbacks are empty.
 */
using UnityEngine;

public class SpecialGfx : MonoBehaviour {
    public Renderer mainPicture;
    public MeshText textTitle;
    public MeshText textDesc;

    void Awake () {
    }

    void FixedUpdate () {
    }
}
