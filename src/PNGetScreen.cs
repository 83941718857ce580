/*
 * Converts between screen and world coordinates through the camera named "GUI Camera", falling
 * back to Camera.main, and derives the visible world rectangle's edges and size from the screen
 * corners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class PNGetScreen{

	private static string cameraName = "GUI Camera";

	public static Vector3 ScreenToWorldPoint(Vector3 point){
		Camera cam = Camera.main;
		// Every camera is scanned with no break, so if several share the name the last one wins.
		for (int idx = 0; idx < Camera.allCamerasCount; idx++) {
			if (Camera.allCameras [idx].name == cameraName) {
				cam = Camera.allCameras [idx];
			}
		}
		return cam.ScreenToWorldPoint (point);
	}

	public static Vector2 WorldToScreenPoint(Vector3 point){
		Camera cam = Camera.main;
		for (int idx = 0; idx < Camera.allCamerasCount; idx++) {
			if (Camera.allCameras [idx].name == cameraName) {
				cam = Camera.allCameras [idx];
			}
		}
		return cam.WorldToScreenPoint (point);
	}

	public static float left{
		get{
			// left and bottom use the bottom-left screen corner; right and top use the top-right
			// one.
			return ScreenToWorldPoint (new Vector3 (0f,0f,0f)).x;
		}
	}

	public static float right{
		get{
			return ScreenToWorldPoint (new Vector3 (Screen.width,Screen.height,0f)).x;
		}
	}

	public static float bottom{
		get{
			return ScreenToWorldPoint (new Vector3 (0f,0f,0f)).y;
		}
	}

	public static float top{
		get{
			return ScreenToWorldPoint (new Vector3 (Screen.width,Screen.height,0f)).y;
		}
	}

	public static float width{
		get{
			// Edge difference, e.g. left at -5 and right at 5 give a width of 10.
			return right-left;
		}
	}

	public static float height{
		get{
			return top-bottom;
		}
	}

}
