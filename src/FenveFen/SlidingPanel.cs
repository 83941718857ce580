/*
 * Slides a UI panel in and out with DOTween and turns an optional Rotator to 180 degrees as it
 * opens. When it opens over a scroll list of language toggles, it scrolls the list to the current
 * language. Awake finds the RectTransform and ScrollRect. Init, run from Start, gathers the
 * toggles and resets position and rotation. ShowMenu flips the state and builds the animation
 * sequence.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace FenveFen
{
    public class SlidingPanel : MonoBehaviour
    {
        protected bool sliderShown;
        protected bool isMoving;

        protected RectTransform Slider;
        public RectTransform Rotator;
		private ScrollRect scroller; 

        [Tooltip("Set y = 1 to slide up or y = -1 to slide down")]
        public Vector2 slide_direction;
        Sequence seq;

        public float sliderDeuration = 0.5f;

        public LangToggle[] children;
		public float scroll_pos;

        private void Update()
        {
			if (scroller)
			{
				scroll_pos = scroller.verticalNormalizedPosition;
			}
        }

		void Awake()
		{
			Slider = GetComponent<RectTransform>();
			scroller = GetComponentInChildren<ScrollRect>();
		}

        public virtual void Init()
        {
			if (scroller != null)
			{
				children = scroller.content.GetComponentsInChildren<LangToggle>();
			}
			else
			{
				Debug.Log("Scroller is null, not lang panel");
			}

			isMoving = sliderShown = false;

            if (Rotator != null)
                Rotator.localRotation = Quaternion.identity;

            if (Slider != null)
                Slider.localPosition = Vector3.zero;
        }
        void Start ()
        {
            Init();
        }
        public void ShowMenu()
        {
            // A sequence still running is killed so the new one starts from the current position
            // and rotation.
            if (seq != null && isMoving) seq.Kill();

            sliderShown = !sliderShown;

			if (sliderShown && scroller != null && children != null && children.Length >0)
			{
				var lan = Languages.GetLanguage();
				int selected = -1;
				for (int i = 0; i < children.Length; ++i)
				{
					if (children[i].lang == lan)
					{
						selected = i;
						break;	
					}
				}

				// No scrolling happens when no toggle matches the current language.
				if (selected >= 0)
				{
					StartCoroutine(ScrollToActive(GetScrollPos(selected)));			
				}
			}
			
			isMoving = true;
            seq = DOTween.Sequence();

            if (Rotator != null)
                seq.Join(Rotator.DOLocalRotate(sliderShown ? new Vector3(0, 0, 180) : Vector3.zero, sliderDeuration, RotateMode.Fast));

            // The open offset is the panel's own size times slide_direction, so a height of 400
            // with y = -1 moves it to -400. Closing returns it to zero.
            if (Slider != null)
                seq.Join(Slider.DOLocalMove(new Vector2(sliderShown ? Slider.rect.width * slide_direction.x : 0, sliderShown ? Slider.rect.height * slide_direction.y : 0), sliderDeuration).SetEase(Ease.OutQuad));
            // isMoving stays true until this callback runs after the joined tweens finish.
            seq.AppendCallback(() => isMoving = false);
		}

		private float GetScrollPos(int active_item)
		{
			float result;

			// Maps an index to a normalized vertical position, where 1 is the top. The first item
			// gives 1 and the last gives 0; the others give 1 - index/count, so index 2 of 5 gives
			// 0.6.
			if (active_item == 0)
			{
				result = 1.0f;
			}
			else if (active_item == children.Length -1)
			{
				result = 0.0f;
			}
			else 
			{
				result = 1 - (float)active_item / children.Length;
			}

			return result;
		}


		// waits for the end of the frame, then scrolls to the active element
		System.Collections.IEnumerator ScrollToActive(float pos)
		{
			yield return new WaitForEndOfFrame();
			scroller.verticalNormalizedPosition = pos;
		}
    }
}
