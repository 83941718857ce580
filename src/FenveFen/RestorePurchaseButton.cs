/*
 * Button that deactivates its own object at Start; clicks pass through OnButtonClick to Action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
	public class RestorePurchaseButton : ButtonClickHandler
	{
        void Start()
        {
            gameObject.SetActive(false);
        }

        void Action()
		{
		}

		protected override void OnButtonClick()
		{
            Action();
        }
	}
}
