/*
 * Level-select marker whose GameObject name is its level number, compared with the openLvl
 * progress value. Higher levels are disabled, the current level shows a full open chest with a
 * shine effect, and earlier levels show an empty chest. Clicking stores the level and a game type
 * in BufferManager and, after 0.6 s, loads PirateSwamp or Game3 depending on WherePlay. Boat calls
 * PlayFirework on the level before the newly opened one.
 */
using DG.Tweening;
using FenveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Классс кнопки, на котрую нужно будет нажимать для выбора уровня.
/// </summary>
public class LevelButton : MonoBehaviour
{
    private enum TypeGameplay
    {
        OnSea,
        OnBeach
    }

    public ParticleSystem Firework;
    public ParticleSystem Shiny;
    public Sprite CheastOpenEmpty;
    public Sprite CheastOpenFull;

    [SerializeField]
    private TypeGameplay WherePlay;

    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 for a missing key, so this ensures level 1 is open on a first run.
        if (PlayerPrefs.GetInt("openLvl") < 1)
            PlayerPrefs.SetInt("openLvl", 1);
        // int.Parse throws if the object name is not an integer.
        if (int.Parse(gameObject.name) > PlayerPrefs.GetInt("openLvl"))
        {
            Button btn = GetComponent<Button>();
            btn.interactable = false;
        }
        if (int.Parse(gameObject.name) == PlayerPrefs.GetInt("openLvl"))
        {
            Image img = GetComponent<Image>();
            img.sprite = CheastOpenFull;
            Shiny.Play();
        }
        if (int.Parse(gameObject.name) < PlayerPrefs.GetInt("openLvl"))
        {
            Image img = GetComponent<Image>();
            img.sprite = CheastOpenEmpty;
        }
    }

    /// <summary>
    /// Выбираем уровень.
    /// </summary>
    public void SetLevel()
    {
        DOVirtual.DelayedCall(0.6f, delegate
        {
            // These values are written when the delayed call fires. OnBeach stores type 2; the
            // other option stores 3.
            BufferManager.SetVar(BufferManager.Vars.CurrentLevel, int.Parse(gameObject.name));
            if (WherePlay == TypeGameplay.OnBeach)
            {
                BufferManager.SetVar(BufferManager.Vars.TypeGame, 2);
                SceneLoader.Instance.SwitchToScene(Scenes.PirateSwamp);
            }
            else
            {
                BufferManager.SetVar(BufferManager.Vars.TypeGame, 3);
                SceneLoader.Instance.SwitchToScene(Scenes.Game3);
            }
        });

    }

    /// <summary>
    /// Проигрываем анимацию салюта.
    /// </summary>
    public void PlayFirework()
    {
        Firework.Play();
        AudioController.PlaySound("Salut");
        // Three more salutes follow at 2, 4 and 6 s, for four sounds in total.
        for (int i = 1; i < 4; i++)
        {
            DOVirtual.DelayedCall(i * 2, delegate
            {
                AudioController.PlaySound("Salut");
            });
        }
    }
}
