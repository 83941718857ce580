/*
 * Plays the click sound and a short vibration when the Button on this object is clicked or its
 * Toggle changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    public class ButtonClickSound : MonoBehaviour
    {
        private string ClickSound = "Button - Click";																// Button sound name

        [HideInInspector]

        public bool enabled = true;

        void Awake()
        {
            Button btn = GetComponent<Button>();
            if (btn)
            {
                btn.onClick.AddListener(PlayOnCLick);
            }
            else
            {
                // A Toggle is used only when there is no Button; it plays on every value change,
                // on or off.
                Toggle tgl = GetComponent<Toggle>();
                if (tgl)
                {
                    tgl.onValueChanged.AddListener(delegate (bool param)
                    {
                        PlayOnCLick();
                    });
                }
            }
        }

        private void PlayOnCLick()
        {
            if (enabled)
            {
                AudioController.PlaySound(ClickSound);
                Vibration.Vibrate(10);
            }
        }
    }
}
