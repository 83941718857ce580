using DG.Tweening;
using UnityEngine;

public partial class QuitMenu
{
    /// <summary>
    /// Slides the menu in or out, killing a move still running. Shown, the panel moves from
    /// MenuShift to the centre and the back panel fades in; hidden, the reverse.
    /// </summary>
    public void ShowMenu()
    {
        if (seq != null && isMoving)
        {
            seq.Kill();
        }

        menuShown = !menuShown;
        isMoving = true;

        if (menuShown)
        {
            BackObject.SetActive(true);
        }
        PanelRaycaster.enabled = menuShown;

        // The back panel keeps its colour and only its alpha is tweened.
        Color backColor = BackPanel.color;
        backColor.a = menuShown ? TargetAlpha : 0;

        seq = DOTween.Sequence();
        seq.Join(QuitMenuPanel.DOLocalMove(menuShown ? Vector2.zero : MenuShift, AnimationDuration));
        seq.Join(BackPanel.DOColor(backColor, AnimationDuration));
        seq.OnComplete(OnMoveComplete);
    }
}
