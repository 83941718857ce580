/*
 * Runs one round of the treasure-digging duel between Dji and the Pirate and decides when it ends.
 * Start loads the board through Builder, then a Peppa hint and a dice cast open Dji's turn.
 * Marking a hole spends a shovel through Use1Shovel, which calls Dig once the shovels run out or
 * no hole can be marked. DjiFinishDig waits for every registered fly tween, checks CheckGameOver
 * and hands the turn to Pirate; PirateFinishDig does the same and, if the game goes on,
 * FinishSwamp opens the next round. Dug coins and treasures add to two scores, which are shown on
 * GameLibra and compared with CountTreasure.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FenveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController2 : MonoBehaviour
{
    /// <summary>
    /// Delays in seconds before Peppa's idle hints: HP5 after a turn opens, HP6 after a shovel is
    /// spent while more are left.
    /// </summary>
    const float timeInvokeHints5 = 10f;
    const float timeInvokeHints6 = 4f;
    const float timeInvokeHints7 = 15f;
    const float timeInvokeHints8_11 = 3f;
    /// <summary>
    /// Set in Awake and cleared in OnDisable; holes and Libra reach this controller through it.
    /// </summary>
    public static GameController2 instance;
    public Image BackgroundVisible;
    public Image VisibleImageLvl;
    public DjiController2 Dji;
    public Pirate Pirate;
    public PeppaGame Peppa;
    public LevelBuilder2 Builder;
    public Bar DjiBar;
    public Bar PirateBar;
    public GameObject Dice;
    public RectTransform LibraDji;
    public RectTransform LibraPirate;
    public Button GoButton;
    public UpPanel _UpPanel;
    public Libra GameLibra;
    public bool IsExcavate;
    public GameObject BigBoard;
    [HideInInspector] public GameObject[] PrefabTreasure;
    [HideInInspector] public GameObject[] PrefabStone;
    [HideInInspector] public GameObject[] PrefabsInterfere;
    [HideInInspector] public Sprite[] BackSprite;
    [HideInInspector] public Sprite[] ImagesLvl;
    /// <summary>
    /// Total points on the board. Start sets it to 0, then Builder.Load adds 1 per coin and 2 per
    /// other treasure, and bonus shovels add nothing.
    /// </summary>
    [HideInInspector] public int CountTreasure;

    /// <summary>
    /// Tweens registered through AddTween; CheckFly waits until none of them is active before a
    /// turn may end. Entries are never removed.
    /// </summary>
    List<Tween> flyToSlot = new List<Tween>();
	
			
	int digTreasureDji = 0;
	int digTreasurePirate = 0;

    /// <summary>
    /// Each flag lets its Say method speak once per turn; DjiFinishDig clears the HP pair and
    /// PirateFinishDig clears the PR pair.
    /// </summary>
    bool hintsTreasureHP = false;
    bool hintsTreasurePR = false;
    bool hintsLibraHP = false;
    bool hintsLibraPR = false;
    /// <summary>
    /// Counts Dji's digs; CheckGameOver stores it as the score and as the per-level best.
    /// </summary>
    int moves = 0;



    public int ShovelCount { get; private set; }
	
	/// <summary>
	/// x is Dji's score and y the Pirate's, the same pair that is passed to GameLibra.
	/// </summary>
	public Vector2 GetMass => new Vector2 (digTreasureDji, digTreasurePirate);

    public void AddTween(Tween tween)
    {
        flyToSlot.Add(tween);
    }

    internal void AddShovelToBar()
    {
        ShovelCount++;
    }

    /// <summary>
    /// A hole calls this each time Dji marks it. When the shovels are gone, or CanDigHole finds no
    /// hole that could ever be marked, the dig starts at once; otherwise the HP6 hint is re-armed 4
    /// s ahead. The HP5 hint is cancelled either way.
    /// </summary>
    public void Use1Shovel()
    {
        ShovelCount--;
        GoButton.interactable = true;
        if (ShovelCount == 0 || Builder.CanDigHole() == 0)
        {
            CancelInvoke(nameof(SayHintsHP6));
            Dig();
        }
        else
        {
            CancelInvoke(nameof(SayHintsHP6));
            Invoke(nameof(SayHintsHP6), timeInvokeHints6);
        }
        
        CancelInvoke(nameof(SayHintsHP5));
    }

    /// <summary>
    /// Adds the found shovel to a stored counter for that side and saves; ShovelCount for this turn
    /// is untouched.
    /// </summary>
    public void DigUpBonusShovel(bool isDjiDig)
    {
        if (isDjiDig)
        {
            PlayerPrefs.SetInt("shovelCount", PlayerPrefs.GetInt("shovelCount") + 1);
        }else
        {
            PlayerPrefs.SetInt("shovelCountPirat", PlayerPrefs.GetInt("shovelCountPirat") + 1);
        }
        
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Yields one frame at a time until IsActive is false for every registered tween; it ends at
    /// once if none is active.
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
            if (!anyActive)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Ends the game only when both scores together equal CountTreasure. Example: with
    /// CountTreasure 4, Dji at 3 and Pirate at 1, winStatus becomes 1 and moves is stored as the
    /// score. The next level is opened because Dji leads, and the GameOver scene loads 3 s later.
    /// </summary>
    public bool CheckGameOver()
    {
        if (digTreasureDji + digTreasurePirate == CountTreasure)
        {
			int scores = moves;
			BufferManager.SetVar(BufferManager.Vars.Scores, scores);
            
			int winStatus = 0;
			if (digTreasureDji > digTreasurePirate)
			{
				winStatus = 1;
			}
			else if (digTreasureDji < digTreasurePirate)
			{
				winStatus = -1;
			}
			BufferManager.SetVar(BufferManager.Vars.WinStatus, winStatus);
			
			float bestMove = PlayerPrefs.GetFloat("bestMove" + BufferManager.GetVar(BufferManager.Vars.CurrentLevel));
			// A stored best of 0 means there is no result yet, so any score replaces it.
			if (scores < bestMove || bestMove == 0)
			{
				PlayerPrefs.SetFloat("bestMove" + BufferManager.GetVar(BufferManager.Vars.CurrentLevel), scores);
			}
           
			if (PlayerPrefs.GetInt("openLvl") < (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel) + 1 && digTreasureDji > digTreasurePirate)
			{
				PlayerPrefs.SetInt("openLvl", (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel) + 1);
                PlayerPrefs.Save();
			}

            print("game over");
            DOVirtual.DelayedCall(3f, delegate ()
            {
                SceneLoader.Instance.SwitchToScene(Scenes.GameOver, SceneLoader.TransitionMethod.Tween, 0.25f, LoadSceneMode.Single);
            });
        }
        return digTreasureDji + digTreasurePirate == CountTreasure;
    }

    /// <summary>
    /// A treasure is worth 2 and a coin 1 (see DugUpCoin), matching how Builder.Load totals
    /// CountTreasure.
    /// </summary>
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
    }
	
    void Awake()
    {
        instance = this;
    }

    void Start()
    {

        // The counts must be zero before Builder.Load runs, because it only adds to CountTreasure.
        CountTreasure = 0;
		digTreasureDji = 0;
		digTreasurePirate = 0;

        // A stored 0 is read as unset, and the Pirate then gets 4 shovels.
        if (PlayerPrefs.GetInt("shovelCountPirat") == 0)
        {
            PlayerPrefs.SetInt("shovelCountPirat", 4);
        }

        GoButton.interactable = false;
        Builder.Load();

        // Показываем подсказки от Пеппы
        DOVirtual.DelayedCall(1.3f, delegate () {
            Peppa.SayHP36(delegate ()
            {
                Invoke(nameof(SayHintsHP5), timeInvokeHints5);
                GameObject dice = Instantiate(Dice);
                var diceCast = dice.GetComponent<Dice>();
                diceCast.Cast(true);
            });
        });
    }

    /// <summary>
    /// Starts Dji's dig: counts the move, drops any shovels left, locks GoButton and swaps the HP6
    /// hint for HP8_11. It also stops every object tagged DisturbPerson until PirateFinishDig lets
    /// it move again.
    /// </summary>
    [ContextMenu("Dig")]
	public void Dig()
    {
        CancelInvoke(nameof(SayHintsHP6));
        SayHintsHP8_11();
        IsExcavate = true;
        moves++;
        Dji.Dig();
        ShovelCount = 0;
        GoButton.interactable = false;
        
        var pers = GameObject.FindGameObjectsWithTag("DisturbPerson");
        foreach (var item in pers)
        {
            var interferePerson = item.GetComponent<InterferePerson>();
            if (interferePerson != null)
                interferePerson.Stay();
        }
    }

    /// <summary>
    /// Clears Dji's hint flags so they can fire again next turn; the Pirate digs only if
    /// CheckGameOver says the game goes on.
    /// </summary>
    public void DjiFinishDig()
    {
        IsExcavate = false;
        hintsTreasureHP = false;
        hintsLibraHP = false;
        CancelInvoke(nameof(SayHintsHP8_11));
        StartCoroutine(StartPirate());
    }

    IEnumerator StartPirate()
    {
        yield return StartCoroutine(CheckFly());
        if (!CheckGameOver())
        {
            Pirate.Dig();
        }
    }

    /// <summary>
    /// Must be run as a coroutine. After the fly tweens settle, and only if the game goes on, it
    /// opens the next round and lets DisturbPerson objects move again.
    /// </summary>
    public IEnumerator PirateFinishDig()
    {
        hintsTreasurePR = false;
        hintsLibraPR = false;
        yield return StartCoroutine(CheckFly());
        if (CheckGameOver())
        {
            yield break;
        }

        FinishSwamp();
        var pers = GameObject.FindGameObjectsWithTag("DisturbPerson");
        foreach (var item in pers)
        {
            var interferePerson = item.GetComponent<InterferePerson>();
            if (interferePerson != null)
                interferePerson.ContinueMove();
        }
    }

    bool wasSayHints13 = false;
    /// <summary>
    /// Opens the next round: hint 13 plays once per scene, Dji stands up and a new dice is cast,
    /// and the HP5 hint is armed after Peppa's HP20_22 line ends.
    /// </summary>
    public void FinishSwamp()
    {
        SayHintsHP13();
        Dji.StandUp();
        Peppa.SayHP20_22(delegate ()
        {
            Invoke(nameof(SayHintsHP5), timeInvokeHints5);
        });
        GameObject dice = Instantiate(Dice);
        var diceCast = dice.GetComponent<Dice>();
        diceCast.Cast(true);
    }

    internal void DugUpCoin(bool isDjiDig)
    {
        if (isDjiDig)
        {
			digTreasureDji ++;
		}
		else
		{
			digTreasurePirate ++;
		}
        AudioController.PlaySound("Monetka");
		GameLibra.Set(new Vector2(digTreasureDji, digTreasurePirate));
    }

    void Update()
    {
        // The shovel bar mirrors ShovelCount every frame.
        DjiBar.Set(ShovelCount);
    }

    private void OnDisable()
    {
        instance = null;
    }


    public void SayTreasureHP()
    {
        // Repeats in the same turn are ignored until the flag is cleared at the end of that side's
        // dig.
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

    private void SayHintsHP5()
    {
        Peppa.SayHP5();
    }

    private void SayHintsHP6()
    {
        Peppa.SayHP34();
    }
    private void SayHintsHP8_11()
    {
        Peppa.SayHP8_11();
    }
    private void SayHintsHP13()
    {
        // Speaks only the first time in a scene.
        if (!wasSayHints13)
        {
            Peppa.SayHP13();
        }
        wasSayHints13 = true;
    }
}
