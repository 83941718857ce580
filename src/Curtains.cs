/*
 * Fires the animator's "Open" trigger once, when the scene starts.
 */
using UnityEngine;

public class Curtains : MonoBehaviour {
    public Animator Animatorchik;
	void Start () {
        Animatorchik.SetTrigger("Open");
    }
}
