/*
 * Maps points between screen and world space through the camera named "GUI Camera" if one exists,
 * else Camera.main, and derives the visible world bounds from two screen corners. left and bottom
 * come from the bottom-left pixel, right and top from the top-right pixel, so width and height
 * span the whole view.
 */
using UnityEngine;

public static class GetScreen {
    static string cameraName = "GUI Camera";

    public static Vector3 ScreenToWorldPoint(Vector3 point){
        Camera cam = Camera.main;
        // If several cameras share that name, the last one listed in allCameras is used.
        for (int i=0; i<Camera.allCamerasCount; i++) {
            if (Camera.allCameras[i].name == cameraName) {
                cam = Camera.allCameras[i];
            }
        }
        // With z of 0 the corners give the view edges for an orthographic camera; a perspective
        // camera maps them onto its own position.
        return cam.ScreenToWorldPoint(point);
    }

    public static Vector2 WorldToScreenPoint(Vector3 point){
        Camera cam = Camera.main;
        for (int i=0; i<Camera.allCamerasCount; i++) {
            if (Camera.allCameras[i].name == cameraName) {
                cam = Camera.allCameras[i];
            }
        }
        return cam.WorldToScreenPoint(point);
    }

    public static float left{
        get {
            return ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;
        }
    }

    public static float right{
        get {
            return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f)).x;
        }
    }

    public static float bottom{
        get {
            return ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).y;
        }
    }

    public static float top{
        get {
            return ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f)).y;
        }
    }

    public static float width{
        get {
            return right-left;
        }
    }

    public static float height{
        get {
            return top-bottom;
        }
    }
}
