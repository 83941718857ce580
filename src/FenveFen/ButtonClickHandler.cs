/*
 * Base for button scripts: it routes the Button's onClick to the overridable OnButtonClick. It
 * switches any Animator on the object to unscaled time, so the button still animates when the game
 * is paused. It can also move the pivot to the centre without moving the button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenveFen
{
    [RequireComponent(typeof(Button))]
    public class ButtonClickHandler : MonoBehaviour
    {
        protected Button button;
        protected RectTransform rectTransform;
        public bool center_pivot = true;

        /// <summary>
        /// Subclasses overriding Awake must call base.Awake, or clicks are never wired.
        /// </summary>
        protected virtual void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);

            Animator anim = GetComponent<Animator>();
            if (anim != null)
            {
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            }

            if (center_pivot)
            {
                // Runs at Awake, before the first layout pass, using the rect's current size.
                rectTransform.CenterPivot();
            }
        }

        protected virtual void OnButtonClick()
        {
        }
    }
}
