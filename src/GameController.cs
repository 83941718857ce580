/*
 * Runs a treasure-digging level and holds the shovel, treasure and coin counts. Use1Shovel spends
 * shovels and enables the Go button, Dig sends Dji digging, and after a delay a swamp wave plays
 * before shovels are refilled. The level ends once every treasure is dug. Timed Invoke calls
 * schedule Peppa's voice hints and are cancelled or rescheduled as the player acts. The static
 * instance points at this controller while it is enabled, and progress, best move count and
 * unlocked level are saved to PlayerPrefs.
 */
using UnityEngine;
using FenveFen;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class GameController : MonoBehaviour {
	
	private const float timeInvokeHints5 = 10f;
	private const float timeInvokeHints6 = 4f;
	private const float timeInvokeHints7 = 15f;
	private const float timeInvokeHints8_11 = 3f;
	public static GameController instance;
    public Image BackgroundVisible;
    public DjiController Dji;
    public PeppaGame Peppa;
    public Parrot _Parrot;
    public LevelBuilder Builder;
    public Text CoinText, TreasureText, ShovelText,DiamondShovelText;    
    public Button GoButton;
    public UpPanel _UpPanel;
    public bool IsExcavate;
    public GameObject BigBoard;

    [HideInInspector]
    public GameObject[] PrefabTreasure, PrefabStone, PrefabsInterfere;
    [HideInInspector]
    public Sprite[] BackSprite;
    [HideInInspector]
    public int CountTreasure;

    /// <summary>
    /// Tweens registered here hold back CheckGameOver until all of them have finished.
    /// </summary>
    public void AddTween(Tween tween)
    {
        flyToSlot.Add(tween);
    }

    public int ShovelCount
    {
        get; private set;
    }

    /// <summary>
    /// The count lives only in PlayerPrefs, so every change persists at once.
    /// </summary>
    public int DiamondShovelCount
    {
        get
        {            
            return  PlayerPrefs.GetInt("diamondShovel");
        }
        private set
        {
            PlayerPrefs.SetInt("diamondShovel", value);
        }
    }

    private int digTreasure;
    private int digCoin;
    private int moves;
    bool wasSayHints13 = false;
    List<Tween> flyToSlot = new List<Tween>();
    public void Use1Shovel()
    {
        ShovelCount--;
        GoButton.interactable = true;

        // After the last shovel the HP6 hint is only cancelled; otherwise it restarts 4 seconds
        // from now. Each use also restarts the 15-second HP7 timer and cancels the HP5 hint.
        if(ShovelCount==0)
        {
            CancelInvoke("SayHintsHP6");
        }
        else
        {
            CancelInvoke("SayHintsHP6");
            Invoke("SayHintsHP6", timeInvokeHints6);
        }

        CancelInvoke("SayHintsHP7");
        Invoke("SayHintsHP7", timeInvokeHints7);
        CancelInvoke("SayHintsHP5");
    }

    public void DigUpBonusShovel()
    {
        // Bonus shovels go to the saved total, not to ShovelCount, so they appear at the next
        // refill in FinishSwamp.
        PlayerPrefs.SetInt("shovelCount", PlayerPrefs.GetInt("shovelCount") + 1);
    }

    public void DigUpBonusDiamondShovel()
    {
        DiamondShovelCount++;
    }

    public bool CheckGameOver()
    {

        // While any registered tween is active, the check reports false and retries every 0.05
        // seconds. A retry acts only through the scene switch, since its return value goes
        // nowhere.
        foreach (var t in flyToSlot)
            if (t.IsActive())
            {
                Invoke("CheckGameOver", 0.05f);
                return false;
            }

        if (digTreasure == CountTreasure)
        {
            // The move count is the score, so fewer is better. A stored best of 0 means none yet,
            // and a best of 7 is replaced by a new score of 5.
            int score = moves;
            BufferManager.SetVar(BufferManager.Vars.Scores, score);
            BufferManager.SetVar(BufferManager.Vars.Coins, digCoin);
            BufferManager.SetVar(BufferManager.Vars.WinStatus, 1);
            var bestMove = PlayerPrefs.GetFloat("bestMove" + (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel));
            if (score < bestMove || bestMove == 0)
                PlayerPrefs.SetFloat("bestMove" + (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel), score);
            // The next level is unlocked only if it is beyond the highest one already open.
            if (PlayerPrefs.GetInt("openLvl") < (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel) + 1)
                PlayerPrefs.SetInt("openLvl", (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel) + 1);
            SceneLoader.Instance.SwitchToScene(Scenes.GameOver, SceneLoader.TransitionMethod.Tween);
        }
        return digTreasure == CountTreasure;
    }
    public void DiamondShovelUsed()
    {
        DiamondShovelCount--;        
    }

    public void DigUpTreasure()
    {
        digTreasure++;        
    }

    void Awake () {
        instance = this;
    }

    void Start()
    {
        CountTreasure = 0;
        digTreasure = 0;
        digCoin = 0;
        ShovelCount = PlayerPrefs.GetInt("shovelCount");
        // A saved count of 0 is topped up with eight shovels in PlayerPrefs, then read again.
        if (ShovelCount == 0)
        {
            DigUpBonusShovel();
            DigUpBonusShovel();
            DigUpBonusShovel();
            DigUpBonusShovel();
            DigUpBonusShovel();
            DigUpBonusShovel();
            DigUpBonusShovel();
            DigUpBonusShovel();
            ShovelCount = PlayerPrefs.GetInt("shovelCount");
        }
        GoButton.interactable = false;
        Builder.Load();
        Invoke("SayHintsHP5", timeInvokeHints5);
    }

    public void Dig()
    {
        CancelInvoke("SayHintsHP7");
        CancelInvoke("SayHintsHP6");
        SayHintsHP8_11();
        IsExcavate = true;
        moves++;
        Dji.Dig();
        // Any shovels left this turn are dropped; FinishSwamp refills the count from PlayerPrefs.
        ShovelCount = 0;
        GoButton.interactable = false;

		// disable people move animation on dig
		GameObject[] disturb_persons = GameObject.FindGameObjectsWithTag("DisturbPerson");
		foreach (GameObject person in disturb_persons)
		{
			var interfere_person = person.GetComponent<InterferePerson>();

			if (interfere_person != null)
			{
				interfere_person.Stay();
			}
		}
	}

    public void DjiFinishDig()
    {
        IsExcavate = false;
        CancelInvoke("SayHintsHP8_11");
        // The second test catches completion while tweens are still flying, when CheckGameOver has
        // returned false and scheduled a retry.
        if (CheckGameOver() || digTreasure == CountTreasure)
            return;
        SayHintsHP12();
		Invoke("StartWave", 5.0f);
    }

    // Waves from the Swamp
    void StartWave()
    {
        _UpPanel.HidePanel();
		// The wave length returned by Builder decides when FinishSwamp runs.
		float timeWave = Builder.StartWaveSwamp(_Parrot.Swamp());
        Invoke("FinishSwamp", timeWave);

		// enable peoples on wave
		GameObject[] disturb_persons = GameObject.FindGameObjectsWithTag("DisturbPerson");
		foreach (GameObject person in disturb_persons)
		{
			var interfere_person = person.GetComponent<InterferePerson>();
			
			if (interfere_person != null)
			{
				interfere_person.ContinueMove();
			}
		}
    }

	// called when after waves pushed peoples out
    public void FinishSwamp()
    {
        _UpPanel.ShowPanel();
        ShovelCount = PlayerPrefs.GetInt("shovelCount");        
        SayHintsHP13();
		Dji.StandUp();
        Invoke("SayHintsHP5", timeInvokeHints5);        
    }

    internal void DugUpCoin()
    {
        digCoin++;
    }

    // Update is called once per frame
    void Update ()
    {
        // Shown as dug/total, such as 2/5, and refreshed every frame.
        TreasureText.text = digTreasure + "/" + CountTreasure;
        CoinText.text = digCoin.ToString();
        ShovelText.text = ShovelCount.ToString();
        DiamondShovelText.text = DiamondShovelCount.ToString();
    }

    void OnDisable()
    {
        // Clearing the static reference stops other scripts from reaching a disabled controller
        // through instance.
        instance = null;
    }

    private void SayHintsHP5()
    {
        Peppa.SayHP5();
    }

    private void SayHintsHP6()
    {
        Peppa.SayHP6();
    }

    private void SayHintsHP7()
    {
        Peppa.SayHP7();
    }

    private void SayHintsHP8_11()
    {
        Peppa.SayHP8_11();
    }

    private void SayHintsHP12()
    {
        Peppa.SayHP12();
    }

    private void SayHintsHP13()
    {
        // The HP13 hint plays only once per controller.
        if (!wasSayHints13)
        {
            Peppa.SayHP13();
        }
        wasSayHints13 = true;
    }
}
