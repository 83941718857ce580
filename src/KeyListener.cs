/*
 * Polls each frame for the listed keys and raises OnKeyPressed once per key pressed that frame,
 * only while something subscribes.
 */
using UnityEngine;

public class KeyListener : MonoBehaviour {
    public KeyCode[] keys_to_check = new KeyCode[]{KeyCode.Escape, KeyCode.F12};

    public delegate void Callback(KeyCode key);
    public static event Callback OnKeyPressed;

    // Use this for initialization
    void Awake() {
        // The object survives scene loads, so subscribers keep receiving keys after a scene
        // change.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update() {
        if (OnKeyPressed != null) {
            for (int i = 0; i < keys_to_check.Length; i++) {
                if (Input.GetKeyDown(keys_to_check[i])) {
                    OnKeyPressed(keys_to_check[i]);
                }
            }
        }
    }
}
