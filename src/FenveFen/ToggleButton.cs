/*
 * Base for toggle buttons. Awake caches the Toggle, RectTransform and optional ButtonClickSound,
 * and routes value changes to the overridable OnValueChanged. It also makes any Animator run on
 * unscaled time and can center the pivot. SetToggle changes the value from code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    public class ToggleButton: MonoBehaviour
    {
        protected ButtonClickSound clicker;
        protected Toggle toggle;
        protected RectTransform rectTransform;

        public bool center_pivot = true;

        protected virtual void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnValueChanged);
            clicker = GetComponent<ButtonClickSound>();

            Animator ani = GetComponent<Animator>();

            // Unscaled time keeps the animation running when Time.timeScale is 0.
            if (ani != null)
                ani.updateMode = AnimatorUpdateMode.UnscaledTime;

            //center pivot
            if (center_pivot)
                RectTransformUtils.CenterPivot(rectTransform);
        }

        protected virtual void OnValueChanged(bool val)
        {

        }

        // Sets the value of the toggle without playing the click sound
        protected void SetToggle(bool param)
        {
            EnableClicker(false);
            // Setting isOn still raises onValueChanged when the value changes, so OnValueChanged
            // runs; only the clicker is muted.
            toggle.isOn = param;
            EnableClicker( true);
        }

        void EnableClicker(bool param)
        {
            if(clicker!=null)
                clicker.enabled = param;
        }
    }
}
