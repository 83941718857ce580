// Helpers for the scene builders: objects, components, buttons and prefab holders, as a scene file
// would lay them out.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
    /// <summary>A new object under parent (or a root) at a local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A UI object, with a RectTransform.</summary>
    public static GameObject Ui(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
    {
        var c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    /// <summary>An image with a button whose onClick calls the action, as wired in the inspector.</summary>
    public static Button Btn(string name, GameObject parent, UnityAction onClick = null, float x = 0, float y = 0)
    {
        var go = Ui(name, parent, x, y);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Text Label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
    {
        return Ui(name, parent, x, y).Add<Text>(t => t.text = text);
    }

    /// <summary>An inactive root that keeps prefabs, which never wake.</summary>
    public static GameObject Holder(string name = "Prefabs")
    {
        var go = Obj(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>A blank sprite standing for missing art.</summary>
    public static Sprite Art(string name) { return Resources.Load<Sprite>("Art/" + name); }

    public static Camera MainCamera()
    {
        var go = Obj("Main Camera", null, 0, 0);
        go.tag = "MainCamera";
        go.transform.localPosition = new Vector3(0, 0, -10);
        return go.Add<Camera>();
    }

    /// <summary>A Spine character.</summary>
    public static Spine.Unity.SkeletonAnimation Skeleton(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Obj(name, parent, x, y).Add<Spine.Unity.SkeletonAnimation>();
    }
}
