/*
 * Drives the player's horse from the GameManager's joystick input and keeps its survival stats,
 * animation and mission progress. FixedUpdate moves and turns the player while the game is in Play
 * state. Update clamps and draws the health, energy, food and water bars and starts the
 * death-and-respawn coroutine. In Play state it also drains food and water, picks animation clips
 * from animstate and checks the current level's goal. The public action methods act on whatever
 * object the PTC trigger currently holds, and the countdowns attackf, eatf and jumpf are shared:
 * while eatf or attackf is above zero, movement, turning and new attacks are skipped until
 * AnimUpdate counts them down. Awake must run first, since it loads player data and registers the
 * mission zone handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can read it only after this component has woken.
	/// </summary>
	public static PlayerController Instance;
	/// <summary>
	/// Keeps the death coroutine from starting again each frame while health stays at zero; Update
	/// sets it and death() clears it after respawn.
	/// </summary>
	bool oneDeath;
	public GameObject player;

	public float runSpeed;
	/// <summary>
	/// Multiplier on move speed and footstep pitch: PlayerRun sets it to 2 and Update puts it back
	/// to 1 once speedTimer runs out.
	/// </summary>
	public float speedFocus;
	public float turnSpeed;
	public float attackSpeed;
	public Transform trForward;
	public Transform trCenter;
	public int Damage;

	public bool isJump;
	public float jumptimer;
	public bool inair;
	public Transform trJump;
	public float jumpSpeed;
	public float speedTimer;

	[Header("Stats")]
	public int healthMax;
	public int healthCurrent;
	public int energyMax;
	public int energyCurrent;
	public int foodMax;
	public int foodCurrent;
	public int waterMax;
	public int waterCurrent;

	[Header("UI")]
	public Image barHealth;
	public Image barEnergy;
	public Image barFood;
	public Image barWater;

	public Animator inHp;
	public Animator ibEn;
	public Animator inFd;
	public Animator inWt;
	public GameObject FadeDeath;
	public Text counterLEVEL;
	public GameObject btnFood;
	public Sprite eat_sprite;
	public Sprite drink_sprite;

	public Button btnHeal;
	public Button btnSwipe;
	public Button btnBeckAttack;

	[Header("General")]
	public GameObject[] animals;
	public Transform stPos;
	public PlayerTriggerCollider PTC;
	public PlayerTriggerCollider PTCBack;
	public AudioSource move;

	[Header("Quest")]
	public int currentMages;
	public int currentWofs;
	public int currentHogs;
	public int currentEat;
	public int currentLevel;
	public int currentHair;
	public int currentBear;
	public int currentColor;
	public int currentHorse;
	public int currentChild;
	public int currentFox;
	public int currentStag;

	private bool zone_reached;
	public TaskAuxScript task_aux;
	public MissionBox missions;
	public Text TEXTMISS;
	public Text TEXTMISS2;
	public Text TEXTINFO;


	[Header("Anim")]
	public string[] stayAnims;
	public Animation anim;
	public int animstate; 
	//0 - Stay
	//1 - Run
	//2 - Walk
	//3 - Eat
	//4 - Attack
	//5 - Back
	//6 - Special Attack
	//7 - Jump
	//9 - Fast Run
	//10 - No Way
	//12 - Death
	private int hpCheck;
	[Header("Motion")]
	public float base_runSpeed = 6f;

	Vector3 vel;
	private float jumpf;
	private Vector3 trforlocalscale;
	GameManager gm;
	/// <summary>
	/// runSpeed as set before play; UpdateMovement rebuilds runSpeed from it every physics step.
	/// </summary>
	private float maxspeed;
	float eattimer;
	float eatf;

	float attacktimer;
	/// <summary>
	/// While above zero, attack, movement and turning are locked; PlayerAttack sets it to
	/// attacktimer and AnimUpdate counts it down in real seconds.
	/// </summary>
	float attackf;
	float attackfBack;
	float tenergy;
	bool swimbool;

	/// <summary>
	/// t paces food and water drain every 4 seconds; trft paces the trForward flattening every
	/// second.
	/// </summary>
	float t;
	float trft;
	float oot;
	private Rigidbody rbpl;

	void Awake()
	{
		Instance = this;
		player.transform.position = stPos.position;
		player.transform.rotation = stPos.rotation;
		jumptimer = 0.8f;
		// Must be taken before UpdateMovement first overwrites runSpeed.
		maxspeed = runSpeed;
		trforlocalscale = trForward.localScale;

		// Replaces any array set before play with 7 empty slots; Radar draws one blip per slot.
		animals = new GameObject[7];
		player.GetComponent<Rigidbody> ().useGravity = true;
		gm = GetComponent<GameManager>();
		rbpl = player.GetComponent<Rigidbody> ();
		animstate = 0;

		eattimer = 1f;
		attacktimer = 0.8f;
		// playerInfo must be loaded before the level, XP and mission reads below and in
		// SetMissions.
		gm.LoadPlayerData();
		healthCurrent = healthMax;
		energyCurrent = energyMax;
		foodCurrent = foodMax;
		waterCurrent = waterMax;
		if (gm.playerInfo.PLEVEL <= 1) {
			gm.playerInfo.PLEVEL = 1;
		}
		// Reached only when healthMax is zero or less, since health was just set to it.
		if (healthCurrent <= 0)
		{
			healthCurrent = healthMax;
			energyCurrent = gm.playerInfo.PENERGY;
			foodCurrent = foodMax;
			if (gm.playerInfo.PLEVEL <= 1)
			{
				gm.playerInfo.PLEVEL = 1;
			}
		}

		SetMissions ();
	}

	public void SoundPlay(string s) {
		Sounder.Instance.Play (s);
	}

	public int GetXP(){
		return gm.playerInfo.XP;
	}
	public void SetXP(int x){
		gm.playerInfo.XP = x;
	}
	public int GetPLEVEL(){
		return gm.playerInfo.PLEVEL;
	}
	public void SetPLEVEL(int x){
		gm.playerInfo.PLEVEL = x;
	}


	/// <summary>
	/// After 1.2 s the event sound and red fade start, 0.1 s later the player returns to stPos with
	/// all four stats full, and 3.5 s after that the fade image is hidden and oneDeath cleared, so
	/// about 4.8 s pass before another death can trigger.
	/// </summary>
	IEnumerator death()
	{
		yield return new WaitForSeconds (1.2f);
		SoundPlay ("event");
		FadeDeath.GetComponent<FadeRed> ().StartFade ();
		yield return new WaitForSeconds (0.1f);
		player.transform.position = stPos.position;
		player.transform.rotation = stPos.rotation;
		healthCurrent = healthMax;
		energyCurrent = energyMax;
		foodCurrent = foodMax;
		waterCurrent = waterMax;
		yield return new WaitForSeconds (3.5f);
		FadeDeath.GetComponent<Image> ().enabled = false;
		oneDeath = false;
	}
		
	/// <summary>
	/// A sprint costs 10 energy and 5 water and doubles speed for 5 seconds; energy 15 and water 20
	/// become 5 and 15, while with too little of either only animstate changes.
	/// </summary>
	public void PlayerRun(){
		animstate = 8;
		if (energyCurrent >=10 && waterCurrent >=5) 
		{
			energyCurrent-=10;
			waterCurrent-=5;			
			speedFocus=2f;
			speedTimer = 5f;
		}
	}

	/// <summary>
	/// With no eat or attack lock and the stick near the vertical centre, a small sideways push
	/// (under 0.6) shows idle and a larger one the turning trot (state 5).
	/// </summary>
	public void RotatePlayer()
	{
		if ((eatf == 0) && (attackf == 0) && (Mathf.Abs (gm.JoyPos.y) < 0.1f))
		{
			if (Mathf.Abs (gm.JoyPos.x) < 0.6f) {
				animstate = 0;
			} else {
				animstate = 5;
			}
		}

		// Turning applies above a 0.25 dead zone at JoyPos.x * turnSpeed * 1.2 degrees per call; x
		// = 1 and turnSpeed = 3 turn 3.6 degrees per physics step.
		if(Mathf.Abs(gm.JoyPos.x) > 0.25f)
			player.transform.Rotate(new Vector3(0, gm.JoyPos.x * turnSpeed*1.2f, 0));
	}

	public void MovePlayer()
	{
		if ((eatf == 0) && (attackf == 0)) {
			vel = Vector3.zero;
			player.GetComponent<Rigidbody> ().useGravity = true;

			// Three bands: forward past 0.8 runs at 1.5x runSpeed, forward up to 0.8 walks at
			// runSpeed/1.5, backward moves at a third; with runSpeed 6, fixed step 0.02,
			// speedFocus 1 and y = 1 the step is 0.18 units. Exactly 0.8 matches no band and
			// leaves vel at zero.
			if (gm.JoyPos.y > 0.8f) 
			{
				animstate = 1;
				vel += transform.forward * runSpeed*3f/2f * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus;
			} else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0) 
			{
				animstate = 2;
				vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus/1.5f;
			}
			else if (gm.JoyPos.y < 0)
			{
				animstate = 5;
				vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y/3f * speedFocus;
			}

			// Translate works in the player's local space by default, while vel comes from this
			// component's own transform.forward.
			player.transform.Translate(vel);
			// Pitch follows speed relative to base_runSpeed, clamped to 0.7..2; runSpeed 8 while
			// sprinting gives 16/6 ≈ 2.67, clamped to 2.
			move.pitch = Mathf.Clamp (runSpeed * speedFocus  / base_runSpeed, 0.7f, 2f);
		}
	}

	public void PlayerAttack()
	{
		if((eatf == 0) && (attackf == 0))
		{
			energyCurrent-=5;
			if (energyCurrent < 0) {
				energyCurrent = 0;
			}
			// attacktimer is 0.8 from Awake, so the 0.2 check below passes and damage lands on the
			// same call.
			attackf = attacktimer;
					
			if(attackf > 0.2)
			{
				if (PTC.coltag == "Animal" || PTC.coltag == "Wizard") {
					if (PTC.colobj != null && PTC.colobj.GetComponent<Bot> () != null) {
						PTC.colobj.GetComponent<Bot> ().Health -= Damage;													
					}
					SoundPlay ("horse_attack");
				}
			}
		
			animstate = 4;
			player.GetComponent<Rigidbody> ().velocity = player.transform.forward * attackSpeed;
		}
	}

	public void PlayerFood()
	{
		animstate = 3;
		// Assumes PTC.colobj is set whenever coltag matches; PlayerTriggerCollider assigns and
		// clears the two together.
		if (PTC.coltag == "Animal" || PTC.coltag == "food" || PTC.coltag == "Wizard") {
			// A meal counts toward the mission only inside the task zone and only when the
			// object's name contains the current level's special name.
			if(task_aux.correct_zone && PTC.colobj.name.Contains(task_aux.special_names[gm.playerInfo.LevelCurrent])){
				currentEat++;
			}

			// Stats may pass their maximums here; Update clamps them back on its next run.
			foodCurrent += 10;
			healthCurrent += 8;
			energyCurrent += 3;
			// Wheat fields stay in the world and give no XP; anything else grants 20 XP and is
			// destroyed.
			if(!PTC.colobj.name.Contains("WheatField")){
				gm.playerInfo.XP += 20;				
				Destroy (PTC.colobj);
			}
			SoundPlay ("horse_eat");
		} else if (PTC.coltag == "water") {


			// Rivers never run out; any other water source must carry a water_barrel component,
			// which is used once per drink.
			if (PTC.colobj.name.Contains ("RIVER")) {
				waterCurrent = Mathf.Clamp (waterCurrent + 20, 0, waterMax);
				healthCurrent +=3;
				energyCurrent += 5;
				SoundPlay ("drink");
			} else {
				PTC.colobj.GetComponent<water_barrel> ().Use ();
				waterCurrent = Mathf.Clamp (waterCurrent + 20, 0, waterMax);
				healthCurrent +=3;
				energyCurrent += 5;
				SoundPlay ("drink");
				eatf = 0;
				// Clearing the trigger hides the drink button until OnTriggerStay reports the
				// barrel again on a later physics step.
				PTC.colobj = null;
				PTC.coltag = null;
			}
		}
	}

	public void PlayerJump()
	{
		// jumpf doubles as the jump lockout: a new jump needs the previous 1.5 seconds to have
		// been counted down in AnimUpdate.
		if (jumpf <= 0) {
			isJump = true;
			jumpf = 1.5f;
			Sounder.Instance.Play ("horse_jump", 0.6f);
			// Launch velocity points from the player to trJump, so its size grows with that
			// distance times jumpSpeed.
			player.GetComponent<Rigidbody>().velocity = (trJump.position - player.transform.position) * jumpSpeed;
			anim.CrossFade ("horse_jump");
			animstate = 7;
		}
	}

	/// <summary>
	/// Called by UpdateMissionCheck when the current level's goal is met; hides the GameMenu object
	/// and passes the win to GameManager.
	/// </summary>
	public void WINWIN()
	{
		SoundPlay ("event");

		GameObject.Find ("GameMenu").SetActive (false);

		gm.Win ();
	}

	void SetMissions() {
		task_aux.SetMission (gm.playerInfo.LevelCurrent);
		// The zone-based level goals in UpdateMissionCheck read the flag this handler sets.
		task_aux.OnZoneReached += () => {
			zone_reached = true;
		};

		// GameMode 0 shows the level's goal in both mission labels, and levels outside 1..15 leave
		// them unchanged; any other mode shows SURVIVE and hides the progress label.
		if(gm.playerInfo.GameMode == 0) {
			if (gm.playerInfo.LevelCurrent == 1) {
				TEXTMISS.text = TEXTMISS2.text = "Eat 3 sacks of wheat";
			} else if(gm.playerInfo.LevelCurrent == 2) {
				TEXTMISS.text = TEXTMISS2.text = "Find the magic flower at the Southern Village";
			} else if(gm.playerInfo.LevelCurrent == 3) {
				TEXTMISS.text = TEXTMISS2.text = "Find and eat 3 pumpkins at the Northern Village";
			} else if(gm.playerInfo.LevelCurrent == 4) {
				TEXTMISS.text = TEXTMISS2.text = "Find the wizard in the Eastern Mountains";
			} else if(gm.playerInfo.LevelCurrent == 5) {
				TEXTMISS.text = TEXTMISS2.text = "Kill 3 werewolfs";
			} else if(gm.playerInfo.LevelCurrent == 6) {
				TEXTMISS.text = TEXTMISS2.text = "Find the Holy Diamond in the Nothern Mountains";
			} else if(gm.playerInfo.LevelCurrent == 7) {
				TEXTMISS.text = TEXTMISS2.text = "Kill 3 bears";
			} else if(gm.playerInfo.LevelCurrent == 8) {
				TEXTMISS.text = TEXTMISS2.text = "Find the Master Unicorn in the Southern Mountains";
			} else if(gm.playerInfo.LevelCurrent == 9) {
				TEXTMISS.text = TEXTMISS2.text = "Find the holy bear in the Southern Forest";
			} else if(gm.playerInfo.LevelCurrent == 10) {
				TEXTMISS.text = TEXTMISS2.text = "Kill 5 werewolfs";
			} else if(gm.playerInfo.LevelCurrent == 11) {
				TEXTMISS.text = TEXTMISS2.text = "Find a magic spot in the Wilderness";
			} else if(gm.playerInfo.LevelCurrent == 12) {
				TEXTMISS.text = TEXTMISS2.text = "Kill 3 black wizards in any village";
			} else if(gm.playerInfo.LevelCurrent == 13) {
				TEXTMISS.text = TEXTMISS2.text = "Kill 5 giant bears";
			} else if(gm.playerInfo.LevelCurrent == 14) {
				TEXTMISS.text = TEXTMISS2.text = "Kill 5 black wizards in any village";
			} else if(gm.playerInfo.LevelCurrent == 15) {
				TEXTMISS.text = TEXTMISS2.text = "Kill the Ragnor Dragon";
			}
		}else{
			TEXTMISS.text = TEXTMISS2.text = "SURVIVE";
			TEXTINFO.enabled = false;
		}
	}
	/// <summary>
	/// In GameMode 0 the first chain calls WINWIN once the level's counter or zone flag reaches its
	/// goal, and the second writes progress such as "Completed 2/3"; in other modes the progress
	/// label is cleared.
	/// </summary>
	void UpdateMissionCheck()
	{	
		if(gm.playerInfo.GameMode == 0) {
			// Setting the stats to 25 keeps this branch from firing again on the next frame after
			// gm.Lose.
			if(healthCurrent <= 0)
			{
				healthCurrent = 25;
				foodCurrent = 25;
				energyCurrent = 25;
				Destroy(anim);
				gm.Lose ();
			}
			
			if(gm.playerInfo.LevelCurrent == 1)
			{
				if(currentEat >= 3)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 2)
			{
				if(zone_reached)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 3)
			{
				if(currentEat >=3)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 4)
			{
				if(zone_reached)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 5)
			{
				if(currentWofs>=3)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 6)
			{
				if(zone_reached)
				{ 		
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 7)
			{
				if(currentBear>=3)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 8)
			{
				if(zone_reached)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 9)
			{
				if(zone_reached)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 10)
			{
				if(currentWofs>=5)
				{			
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 11)
			{
				if(zone_reached)
				{
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 12)
			{
				if(currentMages>=3)
				{
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 13)
			{
				if(currentBear>=5)
				{
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 14)
			{
				if(currentMages>=5)
				{
					WINWIN();
				}
			}else if(gm.playerInfo.LevelCurrent == 15)
			{
				if(currentBear>=1)
				{
					WINWIN();
				}
			}
			
			if(gm.playerInfo.LevelCurrent == 1)
			{
				TEXTINFO.text = "Completed "+ currentEat + "/3";
			}else if(gm.playerInfo.LevelCurrent == 2)
			{
				TEXTINFO.text = "";
			}else if(gm.playerInfo.LevelCurrent == 3)
			{
				TEXTINFO.text = "Completed "+ currentEat + "/3";
			}else if(gm.playerInfo.LevelCurrent == 4)
			{
				TEXTINFO.text = "";
			}else if(gm.playerInfo.LevelCurrent == 5)
			{
				TEXTINFO.text = "Completed "+ currentWofs + "/3";
			}else if(gm.playerInfo.LevelCurrent == 6)
			{
				TEXTINFO.text = "";
			}else if(gm.playerInfo.LevelCurrent == 7)
			{
				TEXTINFO.text = "Completed "+ currentBear + "/3";
			}else if(gm.playerInfo.LevelCurrent == 8)
			{
				TEXTINFO.text = "";
			}else if(gm.playerInfo.LevelCurrent == 9)
			{
				TEXTINFO.text = "";
			}else if(gm.playerInfo.LevelCurrent == 10)
			{
				TEXTINFO.text = "Completed "+ currentWofs + "/5";
			}else if(gm.playerInfo.LevelCurrent == 11)
			{
				TEXTINFO.text = "";
			}else if(gm.playerInfo.LevelCurrent == 12)
			{
				TEXTINFO.text = "Completed "+ currentMages + "/3";
			}else if(gm.playerInfo.LevelCurrent == 13)
			{
				TEXTINFO.text = "Completed "+ currentBear + "/5";
			}else if(gm.playerInfo.LevelCurrent == 14)
			{
				TEXTINFO.text = "Completed "+ currentMages + "/5";
			}else if(gm.playerInfo.LevelCurrent == 15)
			{
				TEXTINFO.text = "Completed "+ 0 + "/1";
			}
		} else {
			TEXTINFO.text = null;
		}
	}

	void Update ()
	{
		// Integer percentage, so health 25 of 100 counts as low. Then LOW is true only on frames
		// where health fell below hpCheck: with hpCheck 22 and health 20 it pulses once, hpCheck
		// becomes 20, and LOW goes false until the next drop.
		if (healthCurrent * 100 / healthMax <= 25)
		{
			inHp.SetBool("LOW", hpCheck > healthCurrent);
			if (hpCheck > healthCurrent)
			{
				hpCheck = healthCurrent;
			}
		}
		else
		{
			hpCheck = healthCurrent;
		}

		if (healthCurrent <= 0 && !oneDeath)
		{
			oneDeath = true;
			SoundPlay ("horse_hit");
			FadeDeath.GetComponent<Image>().enabled = true;
			animstate = 12;
			StartCoroutine(death());
		}

		if (speedTimer > 0) {
			speedTimer -= Time.deltaTime;
		} else {
			speedFocus = 1;
			speedTimer = 0;
		}

		// Bars are drawn before clamping; the caps below only limit overflow from eating, drinking
		// and regen.
		barHealth.fillAmount = (float) healthCurrent / healthMax;
		barEnergy.fillAmount = (float) energyCurrent / energyMax;
		barFood.fillAmount = (float) foodCurrent / foodMax;
		barWater.fillAmount = (float) waterCurrent / waterMax;

		if (healthCurrent > healthMax)
		{
			healthCurrent = healthMax;
		}
		if (energyCurrent > energyMax)
		{
			energyCurrent = energyMax;
		}
		if (foodCurrent > foodMax)
		{
			foodCurrent = foodMax;
		}
		if (waterCurrent > waterMax)
		{
			waterCurrent = waterMax;
		}
			
		// Drain, animation, button and mission checks run only in Play state; bars, clamping and
		// death handling above run in every state.
		if (gm.gameState == GameManager.GameState.Play)
		{
			UpdateStats();
			AnimUpdate();
			AnimalEvents();
			UpdateMissionCheck();
			UpdateDebug();
		}
	}

	public void AnimalEvents()
	{
		// The eat/drink button appears only for a qualifying object whose name contains "FOOD",
		// with the drink sprite for water.
		if (PTC.coltag == "Animal" || PTC.coltag == "food" || PTC.coltag == "water" || PTC.coltag == "Wizard") {
			if (PTC.colobj != null && PTC.colobj.name.Contains ("FOOD")) {
				btnFood.SetActive (true);
				if (PTC.coltag == "water") {
					btnFood.GetComponent<Image> ().sprite = drink_sprite;			
				} else {
					btnFood.GetComponent<Image> ().sprite = eat_sprite;
				}
			} else
				btnFood.SetActive (false);
		} else {
			btnFood.SetActive (false);
		}
	}

	public void AnimUpdate()
	{		
		// Hoofbeats play only in a moving state, not mid-jump, with the stick pushed forward;
		// backing up stays silent.
		move.enabled = (animstate == 9 || animstate == 1 || animstate == 2 || animstate == 5) && !isJump && gm.JoyPos.y > 0;

		// While jumping, only jumpf counts down; eat and attack timers and clip choice pause until
		// it reaches zero.
		if (isJump) {
			jumpf -= Time.deltaTime;
			if (jumpf < 0) {
				jumpf = 0;
				isJump = false;
			}
			return;
		}

		if (!inair) {
			// Eating decays 16 times faster than real time: an eatf of 1 clears in 1/16 s.
			eatf -= Time.deltaTime * 16;
			if (eatf < 0) {
				eatf = 0;
			}
			attackf -= Time.deltaTime;
			if (attackf < 0) {
				attackf = 0;
			} else {
				// An active attack lock forces the rear-up state whatever input set.
				animstate = 4;
				foreach (AnimationState a in anim) {
					a.speed = 1.0f;
				}
			}

			if (healthCurrent > 0) { 
				if (animstate == 0) {
					// A new random idle clip is chosen only when none of these four clips is
					// playing.
					if (!anim.IsPlaying ("horse_eating") && !anim.IsPlaying ("horse_Idle") && !anim.IsPlaying ("horse_looking_around") && !anim.IsPlaying ("horse_sniff") ) {
						anim.CrossFade (stayAnims [Random.Range (0, stayAnims.Length)]);
					}
				} else if (animstate == 1) {
					if (speedTimer > 0) {
						anim.CrossFade ("horse_galloping");
					} else {
						anim.CrossFade ("horse_trot");
					}
					// Speeds set in a branch stay on every clip until another branch changes them;
					// walking (state 2) keeps whatever speed was last set.
					foreach (AnimationState a in anim) {
						a.speed = 1.3f;
					}
				} else if (animstate == 2) {
					anim.CrossFade ("horse_trot");
				} else if (animstate == 3) {
					foreach (AnimationState a in anim) {
						a.speed = 2.5f;
					}
					anim.CrossFade ("horse_eating");
				} else if (animstate == 10) {
					anim.CrossFade ("NONE");
				} else if (animstate == 4) {
					foreach (AnimationState a in anim) {
						a.speed = 2.0f;
					}
					if (!Sounder.Instance.IsPlaying ("horse_attack") && attackf > 0) {								
						Sounder.Instance.Play ("horse_attack");
					}
					anim.CrossFade ("horse_rear_up");
				} else if (animstate == 5) {
					anim.Play ("horse_trot");
				} else if (animstate == 6) {
					anim.CrossFade ("horse_rear_up");
					Sounder.Instance.Play ("horse_attack");
				} else if (animstate == 7) {
					anim.Play ("horse_jump");
				} else if (animstate == 9) {
					anim.Play ("horse_galloping");
				}
			} else
			if (animstate == 12) {
				anim.Play ("horse_death");
			}
		}
	}

	void UpdateStats() {
		// trForward gets its saved scale every frame except once per second, when its z scale is
		// flattened to 0.01 until the next call.
		trForward.localScale = trforlocalscale;
		trft += Time.deltaTime;
		if (trft > 1)
		{
			trft = 0;
			trForward.localScale = new Vector3(trforlocalscale.x, trforlocalscale.y,0.01f);
		}				

		// Level-up needs strictly more than 200 + 200·PLEVEL XP, so at PLEVEL 1 over 400. XP
		// resets to 0, so any surplus is lost, and at most one level is gained per frame.
		if(gm.playerInfo.XP > 200 + (gm.playerInfo.PLEVEL * 200))
		{
			SoundPlay ("event");
			gm.playerInfo.PLEVEL++;
			// One extra ally at levels 5, 15, 25, 30, 35 and 50, one child at 10 and 20.
			if (gm.playerInfo.PLEVEL == 5) {
				gm.playerInfo.allyAmount += 1;
			}
			if (gm.playerInfo.PLEVEL == 15) {
				gm.playerInfo.allyAmount += 1;
			}
			if (gm.playerInfo.PLEVEL == 25) {
				gm.playerInfo.allyAmount += 1;
			}
			if (gm.playerInfo.PLEVEL == 30) {
				gm.playerInfo.allyAmount += 1;
			}
			if (gm.playerInfo.PLEVEL == 35) {
				gm.playerInfo.allyAmount += 1;
			}
			if (gm.playerInfo.PLEVEL == 50) {
				gm.playerInfo.allyAmount += 1;
			}
			if (gm.playerInfo.PLEVEL == 10) {
				gm.playerInfo.childAmount += 1;
			}
			if (gm.playerInfo.PLEVEL == 20) {
				gm.playerInfo.childAmount += 1;
			}
			currentLevel++;
			gm.playerInfo.XP = 0;
			GMHZ_Show.Instance.ShowNow ();
		}

		t += Time.deltaTime;
		if (t > 4)
		{
			t = 0;
			// Every 4 s food falls by 2 and water by 1, so with foodMax 100 a full bar lasts 200
			// s. At zero each costs 1 health per tick with a red flash.
			foodCurrent -= 2;
			if (foodCurrent <= 0)
			{
				healthCurrent--;
				GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
				foodCurrent = 0;
			}
			inFd.SetBool("LOW", foodCurrent < 2);

			waterCurrent--;
			if (waterCurrent <= 0)
			{
				healthCurrent--;
				GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
				waterCurrent = 0;
			}
			inWt.SetBool("LOW", waterCurrent < 2);
		}

		counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();
	}

	void UpdateMovement() {
		// The bonus is the integer energy percentage divided by 20, up to +5 at full energy:
		// energy 50 of 100 with maxspeed 6 gives 8.5.
		runSpeed = (energyCurrent * 100 / energyMax / 20f) + maxspeed;
		// RotatePlayer runs whenever x is nonzero; its own 0.25 dead zone decides whether the
		// player turns.
		if (gm.JoyPos.x < 0) {
			RotatePlayer ();
		} else if (gm.JoyPos.x > 0) {
			RotatePlayer ();
		}
		// The joystick backdrop is hidden when the stick is centred and shown at 10% alpha
		// otherwise.
		if (gm.JoyPos.x == 0 && gm.JoyPos.y == 0) {
			GameObject.Find ("SingleJoyBack").GetComponent<GUITexture> ().color = new Color (1, 1, 1, 0);
		}
		else
		{
			GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1,1,1,10f/100f);
		}
		MovePlayer ();
		if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0 && eatf == 0) {
			animstate = 0;
		}

		// A centred stick regains 2 energy every 0.15 s, about 13 per second; forward past 0.5
		// costs 1 per second. Other input leaves tenergy growing, so the first idle gain
		// afterwards comes at once.
		tenergy += Time.deltaTime;
		if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0)
		{
			if (tenergy > 0.15f)
			{
				tenergy = 0;
				energyCurrent += 2;
				if (energyCurrent >= energyMax)
				{
					energyCurrent = energyMax;
				}
			}
		}
		else
		{
			if (gm.JoyPos.y > 0.5f)
			{
				if (tenergy > 1f)
				{
					tenergy = 0;
					energyCurrent--;
					if (energyCurrent <= 0)
					{
						energyCurrent = 0;
					}
				}
			}
		}
	}

	void UpdateDebug() {	

	}

	/// <summary>
	/// Movement runs on the physics step because MovePlayer scales by Time.fixedDeltaTime.
	/// </summary>
	public void FixedUpdate() {
		if (gm.gameState == GameManager.GameState.Play) {
			UpdateMovement ();
		}
	}

	/// <summary>
	/// Inspector test entry that puts the player beside an allyScript and raises level, ally and
	/// child counts; it needs an allyScript in the scene.
	/// </summary>
	[ContextMenu("TestBreed")]
	public void TestBreed() {
		allyScript ally = FindObjectOfType<allyScript>();
		player.transform.position = ally.transform.position + Vector3.right * 3;
		gm.playerInfo.PLEVEL = 35;
		gm.playerInfo.allyAmount = 10;
		gm.playerInfo.childAmount = 10;
	}
}
