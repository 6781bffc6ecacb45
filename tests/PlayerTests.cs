/*
 * Checks the horse's moves, its food, water, energy and health, its death and its XP levels by
 * driving a booted level with commands and reading PlayerController and GameManager. Most tests
 * start level 2 or survival (level 0) through Harness.Level, set stats directly on the controller
 * and then wait so the game's updates act on them. Face and Harness.Ahead both place things at the
 * horse's front trigger, 1.5 units ahead, where food, animals and wizards are reached.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The horse's moves, its needs and its XP.
public class PlayerTests : Harness
{
	// Stands the horse so that g is at its front trigger.
	void Face(GameObject g)
	{
		// Moves the horse, not g, so g stays in place, and the short wait lets the game register
		// what now sits at the trigger.
		Horse.position = g.transform.position - Horse.forward * 1.5f;
		Do("wait 0.1");
	}

	[Fact]
	public void The_stick_moves_and_turns_the_horse_running_drains_energy_and_rest_restores_it()
	{
		Level(2);
		Do("joy 0 1", "wait 2");
		// Two seconds of full stick forward must cover 25 to 40 units, roughly 12.5 to 20 units a
		// second.
		Assert.InRange(Horse.position.z, 25, 40);
		// Running costs energy: 100 falls to 98 over the two seconds, and the last second of rest
		// below brings it back to 100.
		Assert.Equal(98, Pc.energyCurrent);
		Assert.Equal(Mathf.Clamp(Pc.runSpeed / 6, 0.7f, 2f), Pc.move.pitch);
		Assert.True(Pc.move.enabled);
		Assert.Equal("horse_trot", Pc.anim.clip);
		// The stick's background shows faintly, at alpha 0.1, while it is held and is hidden, at
		// alpha 0, once it is released.
		Assert.Equal(0.1f, Find("SingleJoyBack").GetComponent<GUITexture>().color.a, 3);
		float z = Horse.position.z;
		Do("joy 0 -1", "wait 1");
		Assert.InRange(Horse.position.z, z - 4, z - 1);
		Do("joy 1 0", "wait 1");
		// One second of the stick held fully to the side turns the heading to between 115 and 130
		// degrees.
		Assert.InRange(Horse.rotation.eulerAngles.y, 115, 130);
		Do("joy 0 0", "wait 1");
		Assert.Equal(100, Pc.energyCurrent);
		Assert.Equal(0f, Find("SingleJoyBack").GetComponent<GUITexture>().color.a);
	}

	[Fact]
	public void Sprint_pays_energy_and_water_for_five_seconds_of_double_speed_behind_its_cooldown()
	{
		Level(2);
		Button run = Find("run").GetComponent<Button>();
		Do("run");
		// A sprint costs 10 energy and 5 water and doubles speed; a second press during the
		// cooldown costs nothing.
		Assert.Equal((90, 95, 2f), (Pc.energyCurrent, Pc.waterCurrent, Pc.speedFocus));
		Assert.False(run.interactable);
		Do("run");
		Assert.Equal(90, Pc.energyCurrent);
		Do("wait 2.5");
		// Index 1 skips the first Image found under the button, which comes from the button's
		// object or an earlier child; at 2.5 of 5 seconds the cooldown fill is about half.
		Assert.Equal(0.5f, run.GetComponentsInChildren<Image>()[1].fillAmount, 1);
		Do("wait 2.6");
		Assert.Equal(1f, Pc.speedFocus);
		Assert.True(run.interactable);

		Do("joy 0.1 0");
		// With 9 energy, below the sprint's 10, the button turns off and a direct PlayerRun
		// changes neither energy nor speed.
		Pc.energyCurrent = 9;
		Do("wait 0.1");
		Assert.False(run.interactable);
		Pc.PlayerRun();
		Assert.Equal((9, 1f), (Pc.energyCurrent, Pc.speedFocus));
	}

	[Fact]
	public void Jump_throws_the_horse_with_clip_and_sound_then_locks_for_one_and_a_half_seconds()
	{
		Level(2);
		Rigidbody body = Horse.GetComponent<Rigidbody>();
		Do("jump");
		// The jump's velocity points from the horse toward trJump, scaled by jumpSpeed.
		Assert.Equal((Pc.trJump.position - Horse.position) * Pc.jumpSpeed, body.velocity);
		Assert.Equal("horse_jump", Pc.anim.clip);
		Assert.True(Sounder.Instance.IsPlaying("horse_jump"));
		// Velocity is zeroed so that a later nonzero velocity can only come from a new jump:
		// refused after 1 second, accepted after 1.6.
		body.velocity = Vector3.zero;
		Do("wait 1", "jump");
		Assert.Equal(Vector3.zero, body.velocity);
		Do("wait 0.6", "jump");
		Assert.NotEqual(Vector3.zero, body.velocity);
	}

	[Fact]
	public void Attack_costs_energy_and_hurts_the_animal_or_wizard_in_front()
	{
		Level(2);
		Do("joy 0.1 0");
		BotController fox = Find("BotFox").GetComponent<BotController>();
		Face(fox.gameObject);
		Do("attack");
		// An attack costs 5 energy, 100 down to 95, and leaves the fox at 5 health.
		Assert.Equal((5f, 95), (fox.healthCurrent, Pc.energyCurrent));
		Assert.Equal("horse_rear_up", Pc.anim.clip);

		BotController wizard = Find("Wizard").GetComponent<BotController>();
		Face(wizard.gameObject);
		Do("wait 1", "attack");
		Assert.Equal(35f, wizard.healthCurrent);
	}

	[Fact]
	public void Food_feeds_and_is_eaten_wheat_fields_stay_and_river_and_barrel_give_water()
	{
		Level(2);
		Do("joy 0.1 0");
		Pc.foodCurrent = Pc.healthCurrent = Pc.energyCurrent = Pc.waterCurrent = 50;
		GameObject sack = Find("FOOD Sack");
		Face(sack);
		for (int frame = 0; frame < 50; frame++)
		{
			Do("wait 0.02");
			Assert.True(Pc.btnFood.activeSelf);
		}
		Assert.Equal("eat", Pc.btnFood.GetComponent<Image>().sprite.name);
		Do("eat");
		// From 50 each, the sack adds 10 food, 8 health and 3 energy, and the XP reads 20; the
		// sack is then destroyed, so it compares equal to null.
		Assert.Equal((60, 58, 53, 20), (Pc.foodCurrent, Pc.healthCurrent, Pc.energyCurrent, Gm.playerInfo.XP));
		Assert.True(sack == null);

		Face(Find("FOOD WheatField"));
		Do("eat");
		// A wheat field also gives 10 food but no XP and is not used up.
		Assert.Equal((70, 20), (Pc.foodCurrent, Gm.playerInfo.XP));
		Assert.NotNull(Find("FOOD WheatField"));

		Face(Find("FOOD RIVER"));
		Assert.Equal("drink", Pc.btnFood.GetComponent<Image>().sprite.name);
		Do("eat");
		Assert.Equal(70, Pc.waterCurrent);

		GameObject barrel = Find("FOOD Barrel");
		Face(barrel);
		Do("eat");
		// The river gives 20 water, 50 to 70, and the barrel another 20, to 90, before it is
		// destroyed and the button hides.
		Assert.Equal(90, Pc.waterCurrent);
		Assert.True(barrel == null);
		Do("wait 0.1");
		Assert.False(Pc.btnFood.activeSelf);
	}

	[Fact]
	public void Hunger_and_thirst_cost_health_flash_red_and_set_the_bars_and_low_indicators()
	{
		Level(0);
		Pc.foodCurrent = 1;
		Pc.waterCurrent = 1;
		Do("wait 4.1");
		// In survival, four seconds with food and water at 1 bring both to 0 and cost 2 health, so
		// the bars read 0 and 98 of 100.
		Assert.Equal((0, 0, 98), (Pc.foodCurrent, Pc.waterCurrent, Pc.healthCurrent));
		Assert.True(Find("FadeRed").GetComponent<Image>().color.a > 0);
		Assert.True(Pc.inFd.GetBool("LOW") && Pc.inWt.GetBool("LOW"));
		Assert.Equal((0f, 0.98f), (Pc.barFood.fillAmount, Pc.barHealth.fillAmount));
	}

	[Fact]
	public void A_drop_in_health_below_a_quarter_sets_the_health_warning()
	{
		Level(0);
		// 20 is below a quarter of the maximum of 100.
		Pc.healthCurrent = 20;
		Do("wait 0.02");
		Assert.True(Pc.inHp.GetBool("LOW"));
	}

	[Fact]
	public void Death_respawns_the_horse_at_the_start_with_full_stats_and_in_the_campaign_loses()
	{
		Level(0);
		Do("joy 0 1", "wait 1", "joy 0 0");
		Pc.healthCurrent = 0;
		Pc.foodCurrent = 5;
		Do("wait 0.1");
		Assert.True(Pc.FadeDeath.GetComponent<Image>().enabled);
		Do("wait 1.3");
		// After about 1.4 seconds the horse is back at the start with health and food at 100; the
		// fade ends about five seconds after death.
		Assert.Equal(Pc.stPos.position, Horse.position);
		Assert.Equal((100, 100), (Pc.healthCurrent, Pc.foodCurrent));
		Do("wait 3.6");
		Assert.False(Pc.FadeDeath.GetComponent<Image>().enabled);

		Level(2);
		Pc.healthCurrent = 0;
		Do("wait 0.1");
		Assert.Equal(GameManager.GameState.Lose, Gm.gameState);
		Assert.True(Gm.screenLose.activeSelf);
		// In the campaign death ends the level as a loss, and health reads 25.
		Assert.Equal(25, Pc.healthCurrent);
	}

	[Fact]
	public void XP_past_200_plus_200_a_level_raises_the_level_and_grants_allies_and_children()
	{
		Level(0, "PLEVEL=4");
		// At level 4 the threshold is 200 plus 200 times 4, 1000; XP of exactly 1000 only fills
		// the bar.
		Gm.playerInfo.XP = 1000;
		Do("wait 0.1");
		Assert.Equal((4, 1000), (Gm.playerInfo.PLEVEL, Gm.playerInfo.XP));
		Assert.Equal(1f, Gm.xpBar.fillAmount);
		Gm.playerInfo.XP = 1001;
		Do("wait 0.1");
		// 1001 passes it: the level becomes 5, XP restarts at 0 rather than keeping the 1 over,
		// and an ally is granted.
		Assert.Equal((5, 0, 1), (Gm.playerInfo.PLEVEL, Gm.playerInfo.XP, Gm.playerInfo.allyAmount));
		Assert.Equal("5", Pc.counterLEVEL.text);
		Assert.Contains("GMHZ_Show: ad shown", Out);
		Assert.True(Sounder.Instance.IsPlaying("event"));
		Gm.playerInfo.PLEVEL = 9;
		// At level 9 the threshold is 200 plus 200 times 9, 2000, so 2001 raises the level to 10,
		// which grants a child.
		Gm.playerInfo.XP = 2001;
		Do("wait 0.1");
		Assert.Equal((10, 1), (Gm.playerInfo.PLEVEL, Gm.playerInfo.childAmount));
	}
}
