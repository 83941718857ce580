/*
 * Extension that moves a RectTransform's pivot to the centre without moving it on screen, plus a
 * component-wise Vector2 product helper.
 */
using UnityEngine;

namespace FenveFen
{
	public static class RectTransformUtils
	{
		public static void CenterPivot(this RectTransform rt)
		{
			Vector2 old_pivot = rt.pivot;
			Vector2 new_pivot = Vector2.one * 0.5f;
			rt.pivot = new_pivot;
			Vector2 delta_pivot = new_pivot - old_pivot;
			// Offset is pivot change × size × scale: pivot (0,0), size (200,100), scale 1 shifts
			// by (100,50). The Vector3 scale converts to Vector2, dropping z.
			rt.anchoredPosition += MultiplyV2(new Vector2[]{delta_pivot, rt.sizeDelta, rt.localScale});
		}

		public static Vector2 MultiplyV2(Vector2[] items)
		{
            // Null or empty input returns (1,1).
            Vector2 result = Vector2.one;
			if (items != null)
			{
				for (int i = 0; i < items.Length; i++)
				{
					result.x *= items[i].x;
					result.y *= items[i].y;
				}
			}
			return result;
		}
	}
}
