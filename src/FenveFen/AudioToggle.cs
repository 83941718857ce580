/*
 * Toggle for one audio or vibration setting, chosen by ToggleType. The toggle shows "on" when the
 * setting is disabled: each read and write inverts the value. On enable the toggle is synced from
 * GameSettings. User changes are written back only after that sync has finished.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    public class AudioToggle : ToggleButton
    {
        public enum Toggles
        {
            Music,
            Sounds,
            Vibro
        }

        public Toggles ToggleType;

        private bool active;

        protected override void Awake()
        {
            base.Awake();
            // A Music toggle deactivates its own object as soon as it wakes, so it never shows.
            if (ToggleType == Toggles.Music)
            {
                gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            SetValues();
        }

        void SetValues()
        {
            // active stays false while SetToggle runs, so any OnValueChanged it raises is ignored
            // and does not write the setting back.
            active = false;
            bool toggle = false;
            switch (ToggleType)
            {
                case Toggles.Music:
                    toggle = !GameSettings.IsMusicEnabled();
                    break;
                case Toggles.Sounds:
                    toggle = !GameSettings.IsSoundsEnabled();
                    break;
                case Toggles.Vibro:
                    toggle = !GameSettings.IsVibroEnabled();
                    break;
            }
            SetToggle(toggle);
            active = true;
        }

        protected override void OnValueChanged(bool param)
        {
            // Example: switching a Sounds toggle on calls EnableSounds(false), which mutes sounds.
            if (active)
            {
                switch (ToggleType)
                {
                    case Toggles.Music:
                        GameSettings.EnableMusic(!param);
                        break;
                    case Toggles.Sounds:
                        GameSettings.EnableSounds(!param);
                        break;
                    case Toggles.Vibro:
                        GameSettings.EnableVibro(!param);
                        break;
                }
            }
        }
    }
}
