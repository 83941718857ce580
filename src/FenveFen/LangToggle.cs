/*
 * Toggle that switches the game to its lang when turned on. If the language is not in
 * Languages.languages, the toggle hides itself. At Start it marks itself on if its language is
 * already active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    public class LangToggle : ToggleButton
    {
        public Languages.Language lang;				// Toggle language

        private bool initialized;					// Flag to check if toggle initialized

        protected override void OnValueChanged(bool param)
        {
            if (initialized)
            {
                // Turning off is ignored; only the toggle being switched on sets the language.
                if (param)
                {
                    SetLanguage();
                }
            }
        }

        protected override void Awake()
        {
            if (!Languages.languages.ContainsKey(lang))
            {
                // base.Awake is skipped for hidden toggles.
                gameObject.SetActive(false);
            }
            else
            {
                base.Awake();
            }
        }

        void SetLanguage()
        {
            Languages.SetLanguage(lang);
        }

        void Start()
        {
            if (Languages.GetLanguage() == lang)
            {
                SetToggle(true);
            }
            // Set after the initial SetToggle, so the startup selection does not call SetLanguage.
            initialized = true;
        }
    }
}
