/*
 * Sends static events: OnCanvasLocked(true/false) when the blocker is enabled or disabled, and
 * OnClick when it is clicked. Because the events are static, every subscriber hears every blocker
 * instance.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CanvasBlocker : MonoBehaviour, IPointerClickHandler {

    public delegate void Callback(bool locked);
    public static event Callback OnCanvasLocked;

    public delegate void ActionCallback();
    public static event ActionCallback OnClick;

    void OnEnable()
    {
        if (OnCanvasLocked != null)
            OnCanvasLocked(true);
    }

    void OnDisable()
    {
        if (OnCanvasLocked != null)
            OnCanvasLocked(false);
    }

    /// <summary>
    /// Raised for each pointer click; dialogue panels subscribe to it to close themselves.
    /// </summary>
    void Action()
    {
        if (OnClick != null)
            OnClick();
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        Action();
    }

    #endregion
}
