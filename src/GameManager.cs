/*
 * Runs the game scene. It keeps the player's progress in a PlayerData struct, loaded from
 * PlayerPrefs on Awake, and turns the stored upgrade levels into maximum and current stats on the
 * PlayerController on the same object. It drives the game state by setting Time.timeScale. Win and
 * Lose freeze time, swap the screen panels and call MIBEVO_Show. The restart, next-level and menu
 * calls save progress, set time back to 1 and load a scene. Update redraws currency and the XP bar
 * every frame. MenuManager reads the keys written here and in turn writes LevelCurrent and
 * GAMEMODE before it loads the game scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	//--------------------------------------------------------------------------------
	public static GameManager Instance;
	private int tutor;
	public Camera cam;
	public GameObject screenGame;
	public GameObject screenPause;
	public GameObject screenWin;
	public GameObject screenLose;
	public Text win_gold;
	public GameState gameState; 	//!!!! Переключатель состояния игры [Play, Win, Pause, Lose]

	//--------------------------
	public GameObject PL;

    //--------------------------
    public string gameURL;

	public Vector2 JoyPos;
	public Vector2 JoyPos2;

	public PlayerData playerInfo;

	public Text CurrencyText;
	public Image xpBar;

	private static Dictionary<string, int> ad;

	public enum GameState
	{
		Play,
		Pause,
		Win,
		Lose
	}
	/// <summary>
	/// SavePlayerData writes every field except GameMode, which only the menu scene stores.
	/// </summary>
	[System.Serializable]
	public struct PlayerData //data of the game and player
	{
		public int XP;
		public int PLEVEL;
		public int PHEALTH;
		public int PENERGY;
		public int PFOOD;
		public int PWATER;
		public int MyAlly;
		public int MyChildren;
		public int allyAmount;
		public int childAmount;

		public int xpCurrency;


		

		public int LevelCurrent;             
		public int LevelEnded;    
		public int GameMode;
	}

	//--------------------------------------------------------------------------------
	//Awake, Start
	//--------------------------------------------------------------------------------	
	void Awake()
	{	

		// The camera hands out a copy of its distances, so the changed copy is handed back.
		float[] distances = cam.layerCullDistances;
		distances [18] = 1000f;
		cam.layerCullDistances = distances;
		StaticData.Init ();

		Instance = this;

		// Play comes first, so the tutorial's pause in LoadPlayerData stands.
		ChangeState ("Play");

		LoadPlayerData ();
	}

	public TutorialController totObj;
	void Start()
	{
		// show_on_timer is true only when LevelCurrent is 0. That is the value
		// MenuManager.LoadSurvival stores, and also what a missing key reads as.
		MIBEVO_Show.Instance.show_on_timer = playerInfo.LevelCurrent == 0;
		print (playerInfo.LevelCurrent);
		MIBEVO_Show.Instance.ShowNow ();
  	}

	public void SetJoy(Vector2 v)
	{
		JoyPos = v;
		JoyPos2 = v;
	}

	//--------------------------------------------------------------------------------
	//Update
	//--------------------------------------------------------------------------------	
	void Update ()
	{
		CurrencyText.text = playerInfo.xpCurrency.ToString (); 

		// The XP needed grows with level as 200 + 200 × PLEVEL, so at PLEVEL 1 with 100 XP the bar
		// is 100 / 400 = 0.25 full. The float cast keeps the division from truncating to 0.
		xpBar.fillAmount = (float)playerInfo.XP / (200 + playerInfo.PLEVEL * 200);
    }

    //--------------------------------------------------------------------------------
    //LateUpdate
    //--------------------------------------------------------------------------------	
    void LateUpdate()
	{
        if(gameState == GameState.Play)
		{

		}
	}

	//--------------------------------------------------------------------------------
	//Custom functions
	//--------------------------------------------------------------------------------	
	//Меняет состояние игры: Play, Pause, Win, Lose
	public void ChangeState(string state)
	{
		// An unknown string only logs a warning and leaves both gameState and timeScale as they
		// were.
		switch(state)
		{
			case "Play":
				gameState = GameState.Play;
				Time.timeScale = 1f;
				break;
			case "Pause":
				gameState = GameState.Pause;
				Time.timeScale = 0f;
				break;
			case "Win":
				gameState = GameState.Win;
				Time.timeScale = 0f;
				break;
			case "Lose":
				gameState = GameState.Lose;
				Time.timeScale = 0f;
				break;
		    default:
				Debug.LogWarning("STATE NOT FOUND!");
				break;
		}

	}

	/// <summary>
	/// Both branches save and load the menu. The stored lvls flag (1 for any nonzero argument)
	/// makes MenuManager.Start open the level list instead of the mode panel. Time.timeScale is
	/// global and survives the scene load, so it is reset to 1 here.
	/// </summary>
	public void LoadMenu(int lvls)
	{
		if(lvls == 0)
		{
			PlayerPrefs.SetInt ("lvls", 0);
			SavePlayerData ();
			Time.timeScale = 1f;
			Application.LoadLevel ("menu");
		}
		else
		{
			PlayerPrefs.SetInt ("lvls", 1);
			SavePlayerData ();
			Time.timeScale = 1f;
			Application.LoadLevel ("menu");
		}
	}


	//--------------------------------
	//Load a level
	//--------------------------------

	//Restart a Level
	bool loading;
	/// <summary>
	/// After the first call, any later call to LevelRestart, LevelRestartWin or LevelNext returns
	/// at once, so a double click cannot start two loads.
	/// </summary>
	public void LevelRestart()
	{
		if (loading)
			return;
		
		SavePlayerData ();
		loading = true;
		Time.timeScale = 1f;
		Application.LoadLevel ("game");
	}

	//Restart a Level
	int levelWon;
	public void LevelRestartWin()
	{
		if (loading)
			return;
		
		// Win has already advanced LevelCurrent past levelWon, so stepping back replays the level
		// just won; level 15 was never advanced.
		if (playerInfo.LevelCurrent != levelWon)
			playerInfo.LevelCurrent--;

		SavePlayerData ();
		loading = true;
		Time.timeScale = 1f;
		Application.LoadLevel ("game");
	}

	//Load Next Level
	public void LevelNext()
	{
		// Relies on Win having already advanced LevelCurrent; it only saves and reloads the game
		// scene.
		if (loading)
			return;
		
		SavePlayerData ();
		Time.timeScale = 1f;
		loading = true;
		Application.LoadLevel ("game");
	}

	[ContextMenu("WIN")]
	//--------------------------------
	//Custom functions
	//--------------------------------
	public void Win()
	{
		// LevelEnded keeps the highest level reached, so replaying an earlier level never lowers
		// it. The reward is 100 per that level: LevelEnded 3 with LevelCurrent 5 gives LevelEnded
		// 5, and 500 is added to both currency and XP.
		playerInfo.LevelEnded = Mathf.Max (playerInfo.LevelEnded, playerInfo.LevelCurrent);

		int value = playerInfo.LevelEnded * 100;

		win_gold.text = value.ToString ();

		playerInfo.xpCurrency += (value);
		playerInfo.XP += (value);
		Sounder.Instance.Play ("event");

		Sounder.Instance.Play ("get_goins");
        levelWon = playerInfo.LevelCurrent;
        if (playerInfo.LevelCurrent != 15)
			playerInfo.LevelCurrent++;

		SavePlayerData ();

		// State is set directly here, with the same effect as ChangeState("Win").
		gameState = GameState.Win;
		Time.timeScale = 0f;
		screenGame.SetActive (false);
        screenWin.SetActive(true);
		MIBEVO_Show.Instance.ShowNow ();
	}
		
	public void Lose()
	{
		gameState = GameState.Lose;
		Time.timeScale = 0f; 
		Debug.Log ("Lose");
		screenGame.SetActive (false);
		screenLose.SetActive (true);
		Sounder.Instance.Play ("event");
		MIBEVO_Show.Instance.ShowNow ();
	}
		

//--------------------------------
//Save & Load Data
//--------------------------------
	public void LoadPlayerData()
	{
		// A missing key reads as 0 here, whereas MenuManager defaults LevelCurrent to 1.
		// LevelEnded and GameMode keep their serialized values when their keys are absent.
		playerInfo.LevelCurrent = PlayerPrefs.GetInt ("LevelCurrent");

		if(PlayerPrefs.HasKey("LevelEnded"))
			playerInfo.LevelEnded = PlayerPrefs.GetInt ("LevelEnded");

		if (PlayerPrefs.HasKey ("GAMEMODE"))
		{
			playerInfo.GameMode = PlayerPrefs.GetInt ("GAMEMODE");
		}

		playerInfo.XP = PlayerPrefs.GetInt("XP");   
		playerInfo.allyAmount = PlayerPrefs.GetInt ("allyAmount");
		playerInfo.childAmount = PlayerPrefs.GetInt ("childAmount");
		playerInfo.MyAlly = PlayerPrefs.GetInt ("MyAlly");
		playerInfo.MyChildren = PlayerPrefs.GetInt ("MyChildren");
		// PLEVEL defaults to 1, so the XP bar's divisor starts at 400.
		playerInfo.PLEVEL = PlayerPrefs.GetInt ("PLEVEL", 1);
		playerInfo.xpCurrency = PlayerPrefs.GetInt ("xpCurrency");
		playerInfo.PENERGY = PlayerPrefs.GetInt ("agilityLvl", 0);
		playerInfo.PWATER = PlayerPrefs.GetInt ("waterLvl", 0);
		playerInfo.PHEALTH = PlayerPrefs.GetInt ("healthLvl", 0);
		playerInfo.PFOOD = PlayerPrefs.GetInt ("foodLvl", 0);
		tutor = PlayerPrefs.GetInt ("tutor", 0);

		// Each maximum comes straight from the stored upgrade key as 100 plus 100 per level, so
		// healthLvl 2 gives 300. Each current value is then filled to its maximum, so every scene
		// load starts with full stats.
		this.GetComponent<PlayerController> ().healthMax = 100 + Mathf.RoundToInt (100 * PlayerPrefs.GetInt ("healthLvl"));
		this.GetComponent<PlayerController>().healthCurrent = this.GetComponent<PlayerController>().healthMax;

		this.GetComponent<PlayerController> ().foodMax = 100 + Mathf.RoundToInt (100 * PlayerPrefs.GetInt ("foodLvl"));
		this.GetComponent<PlayerController> ().foodCurrent = this.GetComponent<PlayerController> ().foodMax;

		this.GetComponent<PlayerController> ().waterMax = 100 + Mathf.RoundToInt (100 * PlayerPrefs.GetInt ("waterLvl"));
		this.GetComponent<PlayerController> ().waterCurrent = this.GetComponent<PlayerController> ().waterMax;

		this.GetComponent<PlayerController> ().energyMax = 100 + Mathf.RoundToInt (100 * PlayerPrefs.GetInt ("agilityLvl"));
		this.GetComponent<PlayerController> ().energyCurrent = this.GetComponent<PlayerController> ().energyMax;

		// The tutorial and the pause come back on every load until SaveTutor stores 1.
		if (tutor == 0) 
		{
			totObj.Show ();
			ChangeState ("Pause");
		}
	}

	public void SaveTutor()
	{
		PlayerPrefs.SetInt ("tutor", 1);

		// Save writes the prefs to disk at once, so the tutorial flag persists even if the game
		// quits unexpectedly.
		PlayerPrefs.Save ();
	}


	//--------------------------------
	public void SavePlayerData()
	{
		// Values are only set here, not flushed with Save. The menu scene reads them after the
		// scene load in the same session.
		PlayerPrefs.SetInt ("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt ("LevelEnded", playerInfo.LevelEnded); 
		PlayerPrefs.SetInt ("MyChildren", playerInfo.MyChildren);
		PlayerPrefs.SetInt ("MyAlly", playerInfo.MyAlly);
		PlayerPrefs.SetInt ("allyAmount", playerInfo.allyAmount);
		PlayerPrefs.SetInt ("childAmount", playerInfo.childAmount);
		PlayerPrefs.SetInt ("XP", playerInfo.XP);
		PlayerPrefs.SetInt ("PLEVEL", playerInfo.PLEVEL);
		PlayerPrefs.SetInt ("foodLvl", playerInfo.PFOOD);
		PlayerPrefs.SetInt ("waterLvl", playerInfo.PWATER);
		PlayerPrefs.SetInt ("agilityLvl", playerInfo.PENERGY);
		PlayerPrefs.SetInt ("healthLvl", playerInfo.PHEALTH);
		PlayerPrefs.SetInt ("xpCurrency", playerInfo.xpCurrency);
	}

	public void OpenGameURL(string sURL)
	{
		Application.OpenURL(sURL);
	}
}
