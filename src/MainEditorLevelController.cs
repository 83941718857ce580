/*
 * Exposes a static instance set in Awake, plus the prefab and sprite arrays the level editor
 * indexes by enum value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainEditorLevelController : MonoBehaviour
{

    public static MainEditorLevelController instance;
    public LevelGenerator Generator;
    [HideInInspector]
    public GameObject[] PrefabTreasure;
    [HideInInspector]
    public GameObject[] PrefabStone;
    [HideInInspector]
    public Sprite[] BackSprite;
    [HideInInspector]
    public Sprite[] ImageLvl;

    void Awake()
    {
        instance = this;
    }
}
