/*
 * Part of the quit-confirmation menu: Escape or Cancel calls ShowMenu, and OK quits the
 * application. Start puts the menu in its hidden state. OnMoveComplete clears isMoving and, if the
 * menu is now closed, hides BackObject. The key listener is subscribed only while this component
 * is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class QuitMenu : MonoBehaviour {

    public GraphicRaycaster PanelRaycaster;
    /// <summary>
    /// Offset used as the menu panel's hidden local position.
    /// </summary>
    private Vector2 MenuShift = new Vector2(0, 1000);
    private float TargetAlpha = 0.8f;
    private float AnimationDuration = 0.25f;

    public GameObject BackObject;
    public RectTransform QuitMenuPanel;
    public Image BackPanel;
    private bool isMoving = false;
    private bool menuShown = false;
    private Sequence seq;

    public void ProcessKey(KeyCode key)
    {
        if (key == KeyCode.Escape)
        {
            ShowMenu();
        }
    }

    // Use this for initialization
    void Start ()
    {
        BackObject.SetActive(false);
        PanelRaycaster.enabled=false;
        // The back panel starts fully transparent, and its raycaster is disabled so it catches no
        // clicks.
        BackPanel.color = new Color(0, 0, 0, 0);
        QuitMenuPanel.localPosition = MenuShift;
        isMoving=menuShown=false;
    }

    private void OnEnable()
    {
        KeyListener.OnKeyPressed += ProcessKey;
    }

    void OnDisable()
    {
        KeyListener.OnKeyPressed -= ProcessKey;
    }
    public void OkPressed()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    public void CancelPressed()
    {
        ShowMenu();
    }

    private void OnMoveComplete()
    {
        isMoving = false;
        // BackObject stays active after a move that left the menu open.
        if (!menuShown)
        {
            BackObject.SetActive(false);
        }
    }

}
