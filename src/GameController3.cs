/*
 * Runs the level's turn loop as a singleton. Dji rolls the dice, shovels fly into ShovelCount, and
 * each use spends one shovel until none are left or no hole can be dug. Then Dig fires the cannon
 * and the Dji walk starts. DjiFinishDig and PirateFinishDig wait until all registered treasure
 * tweens finish, then check for game over, and otherwise pass the turn to the pirate or start a
 * new Dji roll. Treasure totals feed the scale, the dice odds and the game-over result saved to
 * BufferManager and PlayerPrefs.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameController3 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDisable, so other scripts can only reach it while this object
    /// is enabled.
    /// </summary>
    public static GameController3 instance;

    public Image BackgroundVisible, VisibleImageLvl;

    public DjiController3 Dji;
    public Cannon CannonDji, CannonPirate;
    public Pirate3 Pirate;
    public PeppaGame Peppa;
    public LevelBuilder3 Builder;
    public Bar DjiBar, PirateBar;
    public GameObject Dice;
    public RectTransform LibraDji, LibraPirate;
    public Button GoButton;
    public UpPanel _UpPanel;
    public Libra GameLibra;
    public bool IsExcavate;
    public GameObject BigBoard;

    [HideInInspector]
    public GameObject[] PrefabTreasure, PrefabStone, PrefabsInterfere;

    [HideInInspector]
    public Sprite[] BackSprite, ImagesLvl;


    [HideInInspector]
    public int CountTreasure;
    /// <summary>
    /// Shovels Dji currently holds. It is raised by flying shovels, spent by Use1Shovel and reset
    /// to 0 by Dig. Update shows it on DjiBar every frame.
    /// </summary>
    public int ShovelCount { get; private set; }

    /// <summary>
    /// Treasure points per side. A full treasure adds 2 and a coin adds 1.
    /// </summary>
    int digTreasureDji, digTreasurePirate;

    const float timeInvokeHints5 = 10f;
    const float timeInvokeHints6 = 4f;
    const float timeInvokeHints7 = 15f;
    const float timeInvokeHints8_11 = 3f;
    bool hintsTreasureHP, hintsTreasurePR, hintsLibraHP, hintsLibraPR;




    AudioSource SourceSea;

    int moves;
    bool wasSayHints13;

    /// <summary>
    /// x holds Dji's points and y holds the pirate's points.
    /// </summary>
    public Vector2 GetMass
    {
        get
        {
            return new Vector2(digTreasureDji, digTreasurePirate);
        }
    }

    /// <summary>
    /// Tweens registered by flying treasures. CheckFly polls them before a turn ends, so points
    /// land before game over is checked.
    /// </summary>
    List<Tween> flyToSlot = new List<Tween>();
    public void AddTween(Tween tween)
    {
        flyToSlot.Add(tween);
    }

    internal void AddShovelToBar()
    {
        ShovelCount++;
    }

    /// <summary>
    /// Dig starts automatically when the last shovel is spent or when the builder reports 0
    /// diggable holes. Otherwise the idle hint timer is restarted.
    /// </summary>
    public void Use1Shovel()
    {
        ShovelCount--;
        GoButton.interactable = true;
        if (ShovelCount == 0 || Builder.CanDigHole() == 0)
        {
            CancelInvoke("SayHintsHP6");
            Dig();
        }
        else
        {
            CancelInvoke("SayHintsHP6");
            Invoke("SayHintsHP6", timeInvokeHints6);
        }
        CancelInvoke("SayHintsHP5");
    }

    public void DigUpBonusShovel(bool isDjiDig)
    {
        // Bonus shovels are stored per side in PlayerPrefs and survive beyond this level.
        if (isDjiDig)
            PlayerPrefs.SetInt("shovelCount", PlayerPrefs.GetInt("shovelCount") + 1);
        else
            PlayerPrefs.SetInt("shovelCountPirat", PlayerPrefs.GetInt("shovelCountPirat") + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Yields one frame at a time until no registered tween is active. With an empty list it
    /// finishes at once.
    /// </summary>
    IEnumerator CheckFly()
    {
        while (true)
        {
            bool anyActive = false;
            foreach (var item in flyToSlot)
            {
                if (item.IsActive())
                {
                    anyActive = true;
                    break;
                }
            }
            if (!anyActive) break;
            yield return null;
        }
    }

    public bool CheckGameOver()
    {
        // Game over needs the two totals to equal CountTreasure exactly. A total that passes it
        // never ends the game.
        if (digTreasureDji + digTreasurePirate == CountTreasure)
        {
            var scores = moves;
            BufferManager.SetVar(BufferManager.Vars.Scores, scores);
            // The result is 1 when Dji leads, -1 when the pirate leads and 0 on a tie.
            var result = 0;
            if (digTreasureDji > digTreasurePirate)
            {
                result = 1;
            }
            else if (digTreasureDji < digTreasurePirate)
            {
                result = -1;
            }
            BufferManager.SetVar(BufferManager.Vars.WinStatus, result);
            float bestMove = PlayerPrefs.GetFloat("bestMove" + BufferManager.GetVar(BufferManager.Vars.CurrentLevel));
            // The move count is stored as the level's best when it beats the saved value or when
            // nothing is saved yet, which reads as 0.
            if (scores < bestMove || bestMove == 0)
                PlayerPrefs.SetFloat("bestMove" + BufferManager.GetVar(BufferManager.Vars.CurrentLevel), scores);

            // The next level is unlocked only on a Dji win and only if it is not already open.
            if (PlayerPrefs.GetInt("openLvl") < ((int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel)) + 1 && digTreasureDji > digTreasurePirate)
            {
                PlayerPrefs.SetInt("openLvl", ((int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel)) + 1);
                PlayerPrefs.Save();
            }

            print("game over");

            DOVirtual.DelayedCall(3.0f, () =>
            {
                FenveFen.SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.GameOver, FenveFen.SceneLoader.TransitionMethod.Tween, 0.25f);
            });

        }

        return digTreasureDji + digTreasurePirate == CountTreasure;
    }

    public void DigUpTreasure(bool isDjiDig)
    {
        if (isDjiDig)
        {
            digTreasureDji += 2;
        }
        else
        {
            digTreasurePirate += 2;
        }
        GameLibra.Set(new Vector2(digTreasureDji, digTreasurePirate));
        AudioController.PlaySound("Coins-" + Random.Range(1, 4));
    }

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        AudioController.StopStream(SourceSea);
    }

    /// <summary>
    /// Starts the sea loop, resets the totals and gives the pirate 4 stored shovels if none are
    /// saved. Then it loads the level and, after 1.3 seconds, throws Dji's first dice.
    /// </summary>
    void Start()
    {
        SourceSea = gameObject.AddComponent<AudioSource>();
        AudioController.PlayStream(SourceSea, LanguageAudio.GetSoundByName("Sea Loop", true), true);

        CountTreasure = 0;
        digTreasureDji = 0;
        digTreasurePirate = 0;

        if (PlayerPrefs.GetInt("shovelCountPirat") == 0)
            PlayerPrefs.SetInt("shovelCountPirat", 4);

        GoButton.interactable = false;
        Builder.Load();
        DOVirtual.DelayedCall(1.3f, () =>
        {
            // The first ever visit plays an extra intro line and throws the dice only after both
            // lines. Later visits throw immediately while the line plays.
            if (PlayerPrefs.GetInt("hasBenSea") == 0)
            {
                PlayerPrefs.SetInt("hasBenSea", 1);
                Peppa.SayHP37(() =>
                {
                    Peppa.SayHP36(() =>
                    {
                        Invoke("SayHintsHP5", timeInvokeHints5);
                        var firstCube = Instantiate(Dice);
                        var firstCubeCast = firstCube.GetComponent<Dice3>();
                        firstCubeCast.Cast(true);
                    });
                });
                return;
            }
            Peppa.SayHP36(() =>
            {
                Invoke("SayHintsHP5", timeInvokeHints5);
            });
            var cube = Instantiate(Dice);
            var cubeCast = cube.GetComponent<Dice3>();
            cubeCast.Cast(true);
        });
    }

    /// <summary>
    /// Called once Dji's shovels are used. Remaining shovels are discarded, moves goes up by one
    /// turn and disturbing characters are told to stay.
    /// </summary>
    public void Dig()
    {
        CancelInvoke("SayHintsHP6");
        SayHintsHP8_11();
        IsExcavate = true;
        moves++;
        CannonDji.Shot();
        ShovelCount = 0;
        GoButton.interactable = false;


        var interferePersons = GameObject.FindGameObjectsWithTag("DisturbPerson");
        foreach (var person in interferePersons)
        {
            var pers = person.GetComponent<InterferePerson>();
            if (pers != null)
            {
                pers.Stay();
            }
        }
    }

    /// <summary>
    /// Clears the per-turn hint flags, then waits for flying treasures before the pirate may start.
    /// </summary>
    public void DjiFinishDig()
    {
        IsExcavate = false;
        hintsTreasureHP = false;
        hintsLibraHP = false;
        CancelInvoke("SayHintsHP8_11");
        StartCoroutine(StartPirate());
    }

    IEnumerator StartPirate()
    {
        yield return StartCoroutine(CheckFly());
        if (!CheckGameOver())
            Pirate.Dig();
    }

    /// <summary>
    /// Clears the pirate's hint flags. If the game continues, Dji stands up, a new dice is thrown
    /// and the disturbing characters start moving again.
    /// </summary>
    public IEnumerator PirateFinishDig()
    {
        hintsTreasurePR = false;
        hintsLibraPR = false;

        yield return StartCoroutine(CheckFly());
        if (CheckGameOver()) yield break;

        FinishSwamp();
        var moveInterfere = GameObject.FindGameObjectsWithTag("DisturbPerson");
        foreach (var person in moveInterfere)
        {
            var pers = person.GetComponent<InterferePerson>();
            if (pers != null)
            {
                pers.ContinueMove();
            }
        }
    }

    public void FinishSwamp()
    {
        Dji.StandUp();
        #region SayHints
        Peppa.SayHP20_22(() =>
        {
            base.Invoke("SayHintsHP5", timeInvokeHints5);
        });
        #endregion
        var cube = Instantiate(Dice);
        var cubeCast = cube.GetComponent<Dice3>();
        cubeCast.Cast(true);
    }

    internal void DugUpCoin(bool isDjiDig)
    {
        if (isDjiDig)
        {
            digTreasureDji++;
        }
        else
        {
            digTreasurePirate++;
        }
        GameLibra.Set(new Vector2(digTreasureDji, digTreasurePirate));
        AudioController.PlaySound("Coins-" + Random.Range(1, 4));
    }

    /// <summary>
    /// Updated every frame, so the bar always reflects ShovelCount without explicit refresh calls.
    /// </summary>
    void Update()
    {
        DjiBar.Set(ShovelCount);
    }
    void OnDisable()
    {
        instance = null;
    }

    #region SayHints

    /// <summary>
    /// Each hint plays at most once until DjiFinishDig or PirateFinishDig resets its flag.
    /// </summary>
    public void SayTreasureHP()
    {
        if (!hintsTreasureHP)
        {
            Peppa.SayHP23_26();
            hintsTreasureHP = true;
        }
    }
    public void SayTreasurePR()
    {
        if (!hintsTreasurePR)
        {
            Peppa.SayPirate9_12();
            hintsTreasurePR = true;
        }
    }
    public void SayLibraHP()
    {
        if (!hintsLibraHP)
        {
            hintsLibraHP = true;
            Peppa.SayHP27_29();
        }
    }
    public void SayLibraPR()
    {
        if (!hintsLibraPR)
        {
            hintsLibraPR = true;
            Peppa.SayPirate9_12();
        }
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke, so the method names must not change.
    /// </summary>
    void SayHintsHP5()
    {
        Peppa.SayHP33();
    }

    void SayHintsHP6()
    {
        Peppa.SayHP35();
    }

    void SayHintsHP8_11()
    {
        Peppa.SayHP30_31();
    }

    #endregion
}
