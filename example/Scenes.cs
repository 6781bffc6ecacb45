// The start's scenes: "menu" and "game" built in code as the Unity scenes hold them, with their
// inspector values, prefabs and Resources templates. The art is blank: sprites, clips and sounds
// are named placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	static readonly string[] horseClips = { "horse_Idle", "horse_eating", "horse_looking_around", "horse_sniff", "horse_trot", "horse_galloping", "horse_rear_up", "horse_jump", "horse_death" };
	static readonly string[] sounds = { "event", "get_goins", "horse_attack", "horse_eat", "horse_jump", "horse_hit", "drink", "small_animal_attack", "pig_attack", "wolf_attack", "big_animal_attack", "big_animal_dei", "smal_animal_die", "dragon_attack", "dragon_die" };

	public static void Register()
	{
		Engine.scenes["menu"] = Menu;
		Engine.scenes["game"] = Game;
	}

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	static Collider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		Collider c = g.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		c.isTrigger = trigger;
		return c;
	}

	static Animation Clips(GameObject g, params string[] names)
	{
		Animation a = g.AddComponent<Animation>();
		foreach (string n in names)
			a.AddClip(n);
		return a;
	}

	static Button UIButton(string name, Transform parent)
	{
		Button b = Add<Button>(name, parent);
		b.gameObject.AddComponent<Image>();
		return b;
	}

	static void Menu()
	{
		MenuManager menu = Add<MenuManager>("MenuManager", null);
		Transform root = menu.transform;
		menu.modes = Make("modes", root);
		menu.lvls = Make("lvls", root);
		menu.textLoading = Add<Text>("textLoading", root).gameObject;
		menu.textLoading.SetActive(false);
		menu.not = Engine.Template(new GameObject("not"));
		menu.completed = new Sprite { name = "completed" };
		menu.opened = new Sprite { name = "opened" };
		menu.playerInfo.LevelMax = 15;
		Sprite locked = new Sprite { name = "locked" };
		menu.level_buttons = Enumerable.Range(1, 15).Select(i => UIButton("Level " + i, menu.lvls.transform)).Select(b =>
		{
			b.interactable = false;
			b.GetComponent<Image>().sprite = locked;
			return b.GetComponent<Image>();
		}).ToArray();
	}

	static void Game()
	{
		GameObject player = Make("Player", null);
		player.tag = "Player";
		player.layer = 12;
		player.AddComponent<Rigidbody>();
		Box(player, 1.5f, 2, 2.5f);
		GameObject front = Make("trForward", player.transform, 0, 1, 1.5f);
		GameObject back = Make("trBack", player.transform, 0, 1, -1.5f);
		front.layer = back.layer = 12;
		Box(front, 1.5f, 2, 1.5f, true);
		Box(back, 1.5f, 2, 1.5f, true);
		GameObject cam = Make("Camera", player.transform, 0, 3, -6);
		Optimizer optimizer = cam.AddComponent<Optimizer>();
		optimizer.on = true;
		optimizer.sqrDist = 100 * 100;
		optimizer.steps = 2;
		optimizer.gtag = "LOD";

		GameObject gmo = Make("GameManager", null);
		GameManager gm = gmo.AddComponent<GameManager>();
		PlayerController pc = gmo.AddComponent<PlayerController>();
		gm.cam = cam.AddComponent<Camera>();
		gm.PL = pc.player = player;
		pc.runSpeed = 6;
		pc.speedFocus = 1;
		pc.turnSpeed = 2;
		pc.attackSpeed = 2;
		pc.Damage = 25;
		pc.jumpSpeed = 2;
		pc.trForward = front.transform;
		pc.trJump = Make("trJump", player.transform, 0, 2, 1).transform;
		pc.stPos = Make("StartPoint", null).transform;
		pc.PTC = front.AddComponent<PlayerTriggerCollider>();
		pc.PTCBack = back.AddComponent<PlayerTriggerCollider>();
		pc.move = player.AddComponent<AudioSource>();
		pc.anim = Clips(player, horseClips);
		pc.stayAnims = horseClips.Take(4).ToArray();

		Init init = Add<Init>("Init", null);
		Sounder sounder = new GameObject("Sounder").AddComponent<Sounder>();
		sounder.gameObject.AddComponent<AudioSource>();
		sounder.clips = sounds.Select(s => new AudioClip { name = s }).ToArray();
		init.prefs = new[] { sounder.gameObject, new GameObject("MIBEVO_Show"), new GameObject("GMHZ_Show") };
		init.prefs[1].AddComponent<MIBEVO_Show>();
		init.prefs[2].AddComponent<GMHZ_Show>();
		foreach (GameObject p in init.prefs)
			Engine.Template(p);

		// The screens and the HUD.
		Transform canvas = Make("Canvas", null).transform;
		gm.screenGame = Make("ScreenGame", canvas);
		gm.screenPause = Make("ScreenPause", canvas, active: false);
		gm.screenWin = Make("ScreenWin", canvas, active: false);
		gm.screenLose = Make("ScreenLose", canvas, active: false);
		gm.totObj = Add<TutorialController>("Tutorial", canvas);
		gm.totObj.gameObject.SetActive(false);
		UIButton("tutorial", gm.totObj.transform);
		Transform hud = gm.screenGame.transform;
		gm.CurrencyText = Add<Text>("Currency", hud);
		gm.xpBar = Add<Image>("XPBar", hud);
		gm.win_gold = Add<Text>("WinGold", gm.screenWin.transform);
		pc.counterLEVEL = Add<Text>("LevelCounter", hud);
		pc.TEXTMISS = Add<Text>("Mission", hud);
		pc.TEXTINFO = Add<Text>("Progress", hud);
		pc.TEXTMISS2 = Add<Text>("Mission", gm.screenPause.transform);
		pc.barHealth = Add<Image>("BarHealth", hud);
		pc.barEnergy = Add<Image>("BarEnergy", hud);
		pc.barFood = Add<Image>("BarFood", hud);
		pc.barWater = Add<Image>("BarWater", hud);
		pc.inHp = Add<Animator>("LowHealth", hud);
		pc.ibEn = Add<Animator>("LowEnergy", hud);
		pc.inFd = Add<Animator>("LowFood", hud);
		pc.inWt = Add<Animator>("LowWater", hud);
		Add<GUITexture>("SingleJoyBack", hud).color = new Color(1, 1, 1, 0);
		TutorSc hint = Add<TutorSc>("Hint", hud);
		hint.label = hint.gameObject.AddComponent<Text>();
		hint.label.text = "Eat, drink and keep away from wolves";
		Radar radar = Add<Radar>("Radar", hud);
		radar.gr = Enumerable.Range(0, 16).Select(i => Add<Image>("Marker " + i, radar.transform).gameObject).ToArray();
		Transform controls = Make("GameMenu", hud).transform;
		foreach (string b in new[] { "run", "jump", "attack", "eat", "pause" })
			UIButton(b, controls);
		pc.btnFood = GameObject.Find("eat");
		pc.btnFood.SetActive(false);
		pc.eat_sprite = new Sprite { name = "eat" };
		pc.drink_sprite = new Sprite { name = "drink" };
		btnCd runCooldown = Add<btnCd>("cooldown", GameObject.Find("run").transform);
		btnCd attackCooldown = Add<btnCd>("cooldown", GameObject.Find("attack").transform);
		runCooldown.energy = 10;
		runCooldown.water = 5;
		attackCooldown.energy = 5;
		runCooldown.gameObject.AddComponent<Image>();
		attackCooldown.gameObject.AddComponent<Image>();
		foreach (string b in new[] { "play", "restart", "menu 0", "menu 1" })
			UIButton(b, gm.screenPause.transform);
		foreach (string b in new[] { "next", "restartwin", "menu 0", "menu 1" })
			UIButton(b, gm.screenWin.transform);
		foreach (string b in new[] { "restart", "menu 0", "menu 1" })
			UIButton(b, gm.screenLose.transform);
		FadeRed fade = Add<FadeRed>("FadeRed", canvas);
		FadeRed death = Add<FadeRed>("FadeDeath", canvas);
		foreach (FadeRed f in new[] { fade, death })
		{
			f.intensity = 0.5f;
			f.speed = 1;
			f.gameObject.AddComponent<Image>().color = new Color(1, 0, 0, 0);
		}
		death.GetComponent<Image>().enabled = false;
		pc.FadeDeath = death.gameObject;

		// The world: the task zones, spawn points, creatures, food, water, borders and trees.
		TaskAuxScript task = Add<TaskAuxScript>("TaskZone", null);
		Box(task.gameObject, 1, 1, 1, true);
		pc.task_aux = task;
		task.zones = new Transform[16];
		for (int i = 1; i <= 15; i++)
		{
			task.zones[i] = Make("Zone " + i, null, zones[i, 0], 0, zones[i, 1]).transform;
			task.zones[i].localScale = new Vector3(zones[i, 2], 20, zones[i, 2]);
		}
		task.special_names = Enumerable.Repeat("", 16).ToArray();
		task.special_names[1] = "Sack";
		task.special_names[3] = "Pumpkin";

		SpawnBotInit spawns = Add<SpawnBotInit>("Spawns", null);
		spawns.dist = 150 * 150;
		spawns.step = 2;
		foreach (float[] p in new[] { new[] { 50f, 0 }, new[] { -50f, 0 }, new[] { 0f, 50 }, new[] { 0f, -50 }, new[] { 35f, 35 }, new[] { -35f, 35 }, new[] { 35f, -35 }, new[] { -35f, -35 }, new[] { 150f, 110 }, new[] { -150f, -40 }, new[] { 150f, -110 }, new[] { 300f, -40 } })
			Make("SpawnPoint", spawns.transform, p[0], 0, p[1]).AddComponent<SpawnBot>();
		Make("_Bots", null);
		foreach (string name in creatures.Keys.Where(n => n.StartsWith("Bot") && n != "BotMagpie").Append("FOOD1"))
			Engine.Template(Bot(name, name == "FOOD1" ? "food" : "Animal", 0, 0, false).gameObject);
		// SpawnBot counts these among its 16 animals; its points by the zones bring more.
		for (int i = 0; i < 5; i++)
			Bot("Wizard", "Wizard", 150 + 4 * i, -150, true);
		for (int i = 0; i < 3; i++)
		{
			Bot("BotWolf", "Animal", 150 + 4 * i, 150, true);
			Bot("BotBear", "Animal", -150 + 4 * i, 0, true);
		}
		Bot("BotMagpie", "Animal", 300, 0, true);
		Bot("BotFox", "Animal", 25, -25, false);
		Bot("BotBoar", "Animal", -25, -25, false);
		Bot("BotStag", "Animal", -30, 20, false);

		foreach (float z in new[] { 15f, 20, 25 })
			Box(Thing("FOOD Sack", "food", 0, z), 1.5f, 1.5f, 1.5f);
		foreach (float z in new[] { 140f, 150, 160 })
			Box(Thing("FOOD Pumpkin", "food", z - 150, z), 1.5f, 1.5f, 1.5f);
		Box(Thing("FOOD WheatField", "food", -20, 0), 6, 2, 6);
		Box(Thing("FOOD RIVER", "water", 20, 0), 4, 2, 40);
		GameObject barrel = Thing("FOOD Barrel", "water", 8, -8);
		Box(barrel, 1.5f, 1.5f, 1.5f);
		barrel.AddComponent<water_barrel>();
		foreach (float[] b in new[] { new[] { 0f, -60, 120, 2 }, new[] { 0f, 350, 700, 2 }, new[] { 0f, -350, 700, 2 }, new[] { 350f, 0, 2, 700 }, new[] { -350f, 0, 2, 700 } })
			Box(Thing("BotBorder", "BotBorder", b[0], b[1]), b[2], 10, b[3], true);
		Box(Thing("DeadForAnimal", "DeadForAnimal", -60, -30), 10, 10, 10, true);
		foreach (float[] t in new[] { new[] { 10f, 30 }, new[] { -40f, 60 }, new[] { 120f, 0 }, new[] { 0f, -200 } })
			Thing("Tree", "LOD", t[0], t[1]);

		Horse("WildHorse", "neutral", -10, -30, false);
		Horse("AllyHorse", "ally", 6, -6, true);
		Horse("AllyHorse", "ally", -6, -6, true);
	}

	// Centre x, centre z and width of each level's task zone.
	static readonly float[,] zones =
	{
		{ 0, 0, 0 }, { 0, 35, 50 }, { 0, -150, 40 }, { 0, 150, 50 }, { 150, 0, 40 }, { 150, 150, 60 },
		{ 0, 300, 40 }, { -150, 0, 60 }, { 0, -300, 40 }, { -150, -150, 40 }, { 150, 150, 60 },
		{ -150, 150, 40 }, { 150, -150, 60 }, { -150, 0, 60 }, { 150, -150, 60 }, { 300, 0, 60 }
	};

	// Health, speed and clips of each creature; the dragon is the magpie species.
	static readonly Dictionary<string, (float health, float speed, string[] clips)> creatures = new Dictionary<string, (float, float, string[])>
	{
		{ "BotBear", (100, 1, new[] { "walk", "idle4Legs", "run", "4LegsBiteAttack", "4LegsDeath" }) },
		{ "BotWolf", (50, 1.2f, new[] { "walk", "idleLookAround", "run", "standBite", "death" }) },
		{ "BotFox", (30, 1.2f, new[] { "walk", "idle1", "run", "bite", "death" }) },
		{ "BotStag", (60, 1.5f, new[] { "walk", "idle1", "run", "hornAttack2", "death" }) },
		{ "BotBoar", (60, 1, new[] { "walk", "idle", "run", "attack1", "death" }) },
		{ "BotHorse", (80, 1.5f, new[] { "Tarsus", "Idle02", "Gallop", "Attack01", "Death" }) },
		{ "BotMagpie", (300, 1, new[] { "idle", "walk", "tail_attack", "death" }) },
		{ "Wizard", (60, 0, new string[0]) },
		{ "FOOD1", (1, 0, new string[0]) }
	};

	static GameObject Thing(string name, string tag, float x, float z)
	{
		GameObject g = Make(name, null, x, 0, z);
		g.tag = tag;
		return g;
	}

	static BotController Bot(string name, string tag, float x, float z, bool placed)
	{
		GameObject g = Thing(name, tag, x, z);
		Box(g, 1.5f, 1.5f, 2);
		Clips(g, creatures[name].clips);
		BotController b = g.AddComponent<BotController>();
		b.healthMax = creatures[name].health;
		b.speedAnimal = creatures[name].speed;
		b.distToFollow = 20;
		b.distToAttack = 3;
		b.iNeed = placed;
		b.head = Make("head", g.transform, 0, 1, 1);
		HealthIndicator bar = Add<HealthIndicator>("HealthBar", g.transform);
		bar.transform.localPosition = new Vector3(0, 2.5f, 0);
		bar.botc = b;
		bar.ind = Make("ind", bar.transform).transform;
		bar.indb = Make("indb", bar.transform).transform;
		return b;
	}

	static void Horse(string name, string tag, float x, float z, bool ally)
	{
		GameObject g = Thing(name, tag, x, z);
		g.AddComponent<Rigidbody>();
		Box(g, 1.5f, 2, 2.5f);
		if (ally)
			Box(g, 30, 10, 30, true);
		allyScript h = g.AddComponent<allyScript>();
		h.isAlly = ally;
		h.lvlNeed = 5;
		h.turnSpeed = 30;
		h.damage = 10;
		h.anim = Clips(g, horseClips);
		h.stayAnims = horseClips.Take(4).ToArray();
		h.plane = Make("plane", g.transform);
	}
}
