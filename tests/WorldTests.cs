/*
 * Scene-level xUnit tests that load a level with Boot or Level, drive it through scripted Do
 * commands such as "wait", "joy", "eat" and "horse", and then check the player, game manager and
 * bots through the harness properties Pc, Gm and Horse. The helpers Bot, Spawned and Kill find
 * bots by name, count spawned bots and force deaths. Each test loads its level before looking
 * anything up, because the lookups search the scene that the level load builds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Missions, animals, spawning, allies, radar, health bars, hints and culling.
public class WorldTests : Harness
{
	BotController Bot(string name) => Find(name).GetComponent<BotController>();

	/// <summary>
	/// Only bots parented under "_Bots" count, so animals placed in the scene are left out and the
	/// count shows only what spawn points added.
	/// </summary>
	BotController[] Spawned() => All<BotController>().Where(b => b.transform.parent == Find("_Bots").transform).ToArray();

	void Kill(params BotController[] bots)
	{
		foreach (BotController b in bots)
			b.Health = 0;
		Do("wait 0.1");
	}

	[Fact]
	public void Level_1_is_won_by_walking_to_the_wheat_sacks_and_eating_three()
	{
		Boot();
		// Holding the stick forward for 3.5 s walks the horse to the first sacks, and the game
		// expects "Completed 1/3" after one eat.
		Do("level 1", "wait 0.1", "tutorial", "joy 0 0.5", "wait 3.5", "joy 0 0", "eat");
		Assert.Equal("Completed 1/3", Pc.TEXTINFO.text);
		// Each further batch of sacks is 1.4 s further ahead, so after the third eat the level
		// counts as won.
		Do("joy 0 0.5", "wait 1.4", "joy 0 0", "eat", "joy 0 0.5", "wait 1.4", "joy 0 0", "eat");
		Assert.Equal(GameManager.GameState.Win, Gm.gameState);
		// Winning level 1 moves LevelCurrent on to 2 and records 1 as the last ended level.
		Assert.Equal((2, 1), (Gm.playerInfo.LevelCurrent, Gm.playerInfo.LevelEnded));
		Assert.False(Find("GameMenu") != null);
	}

	[Fact]
	public void Reaching_the_level_zone_wins_it()
	{
		Level(2);
		Assert.Equal("", Pc.TEXTINFO.text);
		// The zone list is indexed by level number, so level 2 checks zones[2].
		Horse.position = Pc.task_aux.zones[2].position;
		Do("wait 0.1");
		Assert.True(Pc.task_aux.correct_zone);
		Assert.Equal(GameManager.GameState.Win, Gm.gameState);
	}

	[Fact]
	public void Kills_count_only_in_the_task_zone_and_wolves_bears_dragon_and_wizards_win_their_levels()
	{
		// Each case gives a level, the prey name and the kills it needs: three wolves on level 5,
		// one magpie on 15 and three wizards on 12.
		foreach ((int level, string name, int needed) in new[] { (5, "BotWolf", 3), (15, "BotMagpie", 1), (12, "Wizard", 3) })
		{
			Level(level);
			BotController[] prey = All<BotController>().Where(b => b.name == name).Take(needed).ToArray();
			// A fox killed outside the zone still pays 35 currency but leaves currentFox at 0,
			// because kills only count toward the task inside the zone.
			Kill(Bot("BotFox"));
			Assert.Equal((0, 35), (Pc.currentFox, Gm.playerInfo.xpCurrency));
			Horse.position = Pc.task_aux.zones[level].position;
			Do("wait 0.1");
			// All but one needed kill leave the state at Play. For the magpie case Skip(1) is
			// empty, so this only waits.
			Kill(prey.Skip(1).ToArray());
			Assert.Equal(GameManager.GameState.Play, Gm.gameState);
			Kill(prey[0]);
			Assert.Equal(GameManager.GameState.Win, Gm.gameState);
		}
	}

	[Fact]
	public void Animals_take_species_and_clips_from_their_name_and_roam()
	{
		Level(2);
		BotController bear = Bot("BotBear");
		// The bear gets botType 10 and starts on the "walk" clip.
		Assert.Equal((10, "walk"), (bear.botType, bear.anim.clip));
		Vector3 start = bear.transform.position;
		Do("wait 1");
		Assert.NotEqual(start, bear.transform.position);
	}

	[Fact]
	public void A_hurt_animal_turns_hostile_chases_and_bites_by_species()
	{
		// The bite damage is taken from 100 health: a fox bite leaves 97 and a magpie bite leaves
		// 70.
		foreach ((string name, int damage, string sound) in new[] { ("BotFox", 3, "small_animal_attack"), ("BotMagpie", 30, "dragon_attack") })
		{
			Level(2);
			BotController bot = Bot(name);
			bot.iNeed = true;
			bot.transform.position = Horse.position + new Vector3(5, 0, 0);
			// Losing one point of health is enough to turn the animal hostile.
			bot.Health -= 1;
			Do("wait 2");
			Assert.True(bot.agressive);
			Assert.Equal(100 - damage, Pc.healthCurrent);
			Assert.True(Sounder.Instance.IsPlaying(sound));
			Assert.True(Find("FadeRed").GetComponent<Image>().color.a > 0);
		}
	}

	[Fact]
	public void A_dead_animal_pays_XP_and_gold_and_its_body_goes_after_8_seconds()
	{
		Level(2);
		BotController stag = Bot("BotStag");
		Kill(stag);
		// The stag pays 40 XP and 40 currency.
		Assert.Equal((40, 40), (Gm.playerInfo.XP, Gm.playerInfo.xpCurrency));
		Assert.Equal("death", stag.anim.clip);
		// Waiting 7.7 s and then 0.3 s brackets the 8 s removal, and a destroyed Unity object
		// compares equal to null.
		Do("wait 7.7");
		Assert.False(stag == null);
		Do("wait 0.3");
		Assert.True(stag == null);
	}

	[Fact]
	public void Far_animals_despawn_a_border_calms_and_turns_them_and_a_hazard_kills_without_reward()
	{
		Level(2);
		BotController fox = Bot("BotFox"), boar = Bot("BotBoar"), stag = Bot("BotStag");
		boar.iNeed = stag.iNeed = true;
		boar.Health = 20;
		boar.transform.position = Find("BotBorder").transform.position;
		float heading = boar.transform.rotation.eulerAngles.y;
		stag.transform.position = Find("DeadForAnimal").transform.position;
		Do("wait 0.1");
		Assert.False(boar.agressive);
		Assert.Equal(20f, boar.healthMax);
		// With a precision of one decimal place, a heading of 270 must become (270 + 180) % 360 =
		// 90.
		Assert.Equal((heading + 180) % 360, boar.transform.rotation.eulerAngles.y, 1);
		// Moving the horse to z = 130 puts the fox far enough away to despawn, and the stag killed
		// by the hazard must leave XP at 0.
		Horse.position = new Vector3(0, 0, 130);
		Do("wait 3");
		Assert.True(fox == null);
		Assert.True(stag == null);
		Assert.Equal(0, Gm.playerInfo.XP);
	}

	[Fact]
	public void Spawn_points_create_animals_and_food_from_Resources_within_their_rules()
	{
		Level(0);
		Vector3 point = Object.FindObjectOfType<SpawnBot>().transform.position;
		int before = Spawned().Length;
		Do("horse");
		BotController horse = Spawned().Last();
		Assert.Equal(("BotHorse", 11, before + 1), (horse.name, horse.botType, Spawned().Length));
		Assert.Equal(point.x, horse.transform.position.x, 1);
		// A second spawn call adds nothing while a horse exists, and neither does a call after the
		// horse is moved away and the player stands 20 units off.
		Do("horse");
		Assert.Equal(before + 1, Spawned().Length);
		horse.transform.position = new Vector3(0, 0, 200);
		Horse.position = point - new Vector3(20, 0, 0);
		Do("horse");
		Assert.Equal(before + 1, Spawned().Length);

		Horse.position = Vector3.zero;
		Do("wait 60");
		Assert.True(Spawned().Length > 1);
		// After 60 s the spawns must have added animals, but never more than 16 tagged "Animal".
		Assert.True(GameObject.FindGameObjectsWithTag("Animal").Length <= 16);
	}

	[Fact]
	public void Allies_follow_and_stop_near_the_horse_fight_hostile_animals_and_push_apart()
	{
		Level(2);
		allyScript[] allies = All<allyScript>().Where(a => a.isAlly).ToArray();
		Horse.position = new Vector3(0, 0, 60);
		Do("wait 8");
		foreach (allyScript a in allies)
			Assert.InRange(Vector3.Distance(a.transform.position, Horse.position), 7, 8.01f);

		BotController fox = Bot("BotFox");
		fox.iNeed = true;
		fox.Health -= 1;
		fox.transform.position = allies[0].transform.position + new Vector3(3, 0, 0);
		Do("wait 3");
		// The hurt fox starts at 29, so anything below 29 shows that the allies hit it.
		Assert.True(fox.healthCurrent < 29);

		// The allies are first placed 9 apart and their velocities cleared, so that the move to 1
		// apart is the only cause of the opposite x velocities that follow.
		allies[1].transform.position = allies[0].transform.position + new Vector3(9, 0, 0);
		Do("wait 0.02");
		allies[0].GetComponent<Rigidbody>().velocity = allies[1].GetComponent<Rigidbody>().velocity = Vector3.zero;
		allies[1].transform.position = allies[0].transform.position + new Vector3(1, 0, 0);
		Do("wait 0.02");
		Assert.True(allies[0].GetComponent<Rigidbody>().velocity.x < 0 && allies[1].GetComponent<Rigidbody>().velocity.x > 0);
	}

	[Fact]
	public void A_wild_horse_wanders_near_its_start_and_breed_brings_the_horse_to_it()
	{
		Level(2);
		allyScript wild = Object.FindObjectOfType<allyScript>();
		Vector3 start = wild.transform.position;
		Do("wait 60");
		// Over 60 s the wild horse must move at least 0.5 units but stay within 20 units of its
		// start.
		Assert.InRange(Vector3.Distance(start, wild.transform.position), 0.5f, 20);
		Do("breed");
		Assert.Equal(3, Vector3.Distance(wild.transform.position, Horse.position), 1);
		Assert.Equal(35, Gm.playerInfo.PLEVEL);
	}

	[Fact]
	public void Radar_turns_with_the_heading_and_colours_animals_within_70_units()
	{
		Level(2);
		// Steering right for 0.5 s changes the heading that the radar must follow on its z axis.
		Do("joy 1 0", "wait 0.5", "joy 0 0", "wait 0.1");
		Radar radar = Object.FindObjectOfType<Radar>();
		Assert.Equal(Horse.rotation.eulerAngles.y, radar.transform.rotation.eulerAngles.z, 1);
		int fox = System.Array.IndexOf(Pc.animals, Find("BotFox")), wolf = System.Array.FindIndex(Pc.animals, g => g.name == "BotWolf");
		Color Marker(int i) => radar.gr[i].GetComponent<Image>().color;
		// The fox is inside 70 units and shows yellow, while the wolf is outside and its marker
		// alpha is 0; hurting the fox turns it red.
		Assert.Equal((Color.yellow, 0f), (Marker(fox), Marker(wolf).a));
		Bot("BotFox").Health -= 1;
		Do("wait 0.1");
		Assert.Equal(Color.red, Marker(fox));
	}

	[Fact]
	public void A_bot_health_bar_shows_the_share_of_health_left()
	{
		Level(2);
		BotController boar = Bot("BotBoar");
		HealthIndicator bar = boar.GetComponentsInChildren<HealthIndicator>()[0];
		boar.Health = 15;
		Do("wait 0.02");
		// ind shows the share of health left and indb the rest, so the two scales add up to 1.
		Assert.Equal((0.25f, 0.75f), (bar.ind.localScale.x, bar.indb.localScale.x));
	}

	[Fact]
	public void The_hint_label_fades_after_three_seconds_and_goes_after_five()
	{
		Level(2);
		Text label = Find("Hint").GetComponent<Text>();
		Do("wait 2.5");
		// The label stays opaque at 2.5 s, has alpha between 0.6 and 0.7 at 4 s, and is gone at
		// 5.1 s.
		Assert.Equal(1f, label.color.a);
		Do("wait 1.5");
		Assert.InRange(label.color.a, 0.6f, 0.7f);
		Do("wait 1.1");
		Assert.Null(Find("Hint"));
	}

	[Fact]
	public void Tagged_objects_are_switched_off_beyond_the_distance_and_back_on_near()
	{
		Level(2);
		Do("wait 0.1");
		// Engine.All is used because the search must also find the switched-off trees; near the
		// origin the first two trees are on, and at x = 120 only the third is on.
		GameObject[] trees = Engine.All().Where(g => g.CompareTag("LOD")).ToArray();
		Assert.Equal(new[] { true, true, false, false }, trees.Select(t => t.activeSelf));
		Horse.position = new Vector3(120, 0, 0);
		Do("wait 0.1");
		Assert.Equal(new[] { false, false, true, false }, trees.Select(t => t.activeSelf));
	}
}
