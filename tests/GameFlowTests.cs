/*
 * Checks the menu, level unlocking, winning, pausing and saved progress by booting the game with
 * chosen PlayerPrefs lines and typing commands, as a player would. Each test starts with Boot or
 * Level from Harness, drives the game with Do, and reads the result from the managers' singletons,
 * PlayerPrefs and the captured console output. A level command is followed by "wait 0.1" before
 * anything is checked in the game scene, as the checks of Engine.scene show. A refused command
 * changes nothing and prints a message, which the tests count or read.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu, the game's start and its screens.
public class GameFlowTests : Harness
{
	/// <summary>
	/// Levels are numbered from 1 and the buttons from 0, and the sprite's name gives the button's
	/// state: opened, locked or completed. The MenuManager is looked up on every call, so the
	/// helper also works after the menu is loaded again.
	/// </summary>
	static string Sprite(int level) => Object.FindObjectOfType<MenuManager>().level_buttons[level - 1].sprite.name;

	[Fact]
	public void Menu_opens_the_mode_choice_or_after_LoadMenu_1_the_level_list_with_progress_marked()
	{
		Boot("tutor=1");
		MenuManager menu = Object.FindObjectOfType<MenuManager>();
		Assert.True(menu.modes.activeSelf);
		Assert.False(menu.lvls.activeSelf);
		Assert.Equal(new[] { "opened", "locked" }, new[] { Sprite(1), Sprite(2) });

		Do("level 1", "wait 0.1", "win", "menu 1");
		// Looked up again, because the earlier reference belongs to the menu that was left for the
		// game.
		menu = Object.FindObjectOfType<MenuManager>();
		Assert.Equal("menu", Engine.scene);
		Assert.True(menu.lvls.activeSelf);
		Assert.Equal(new[] { "completed", "opened", "locked" }, new[] { Sprite(1), Sprite(2), Sprite(3) });
		Assert.True(menu.level_buttons[1].GetComponent<Button>().interactable);
		Assert.False(menu.level_buttons[2].GetComponent<Button>().interactable);
	}

	[Fact]
	public void Menu_starts_only_unlocked_levels_and_survival_resets_and_opens_an_address()
	{
		Boot("LevelEnded=1", "tutor=1");
		// With LevelEnded 1 only levels 1 and 2 are open, so 3 is locked, and 0, -3 and 16 lie
		// outside the buttons; all four are refused.
		Do("level 3", "level 0", "level -3", "level 16");
		Assert.Equal("menu", Engine.scene);
		// Splitting on the message gives one more piece than it has matches, so the minus one
		// leaves the count of refusals.
		Assert.Equal(4, Out.Split("button is not on the screen or is locked").Length - 1);
		Do("url http://example.com/horse");
		Assert.Contains("OpenURL: http://example.com/horse", Out);
		Do("level 2", "wait 0.1");
		Assert.Equal("game", Engine.scene);
		Assert.Equal((2, 0), (Gm.playerInfo.LevelCurrent, Gm.playerInfo.GameMode));

		Do("menu 0");
		// The menu button is refused during play; the next line shows that it is reached through
		// the pause screen.
		Assert.Equal("the menu 0 button is not on the screen or is locked", Out.Trim().Split('\n').Last().Trim());
		Do("pause", "menu 0", "survival", "wait 0.1");
		// Survival runs as level 0 in game mode 1, while a campaign level runs in mode 0, and the
		// saved LevelEnded of 1 is kept.
		Assert.Equal((0, 1, 1), (Gm.playerInfo.LevelCurrent, Gm.playerInfo.GameMode, Gm.playerInfo.LevelEnded));
		Assert.Equal("SURVIVE", Pc.TEXTMISS.text);
		Assert.False(Pc.TEXTINFO.enabled);
		Assert.Contains("timed ads on", Out);

		// The first "menu 0" is refused again during play; reset deletes LevelEnded, while clear,
		// checked below, deletes keys such as tutor as well.
		Do("menu 0", "pause", "menu 0", "reset");
		Assert.False(PlayerPrefs.HasKey("LevelEnded"));
		PlayerPrefs.SetInt("tutor", 1);
		Do("clear");
		Assert.False(PlayerPrefs.HasKey("tutor"));
	}

	[Fact]
	public void First_game_pauses_on_the_tutorial_and_saved_upgrades_give_the_stats()
	{
		// No tutor key, so the tutorial is shown; the asserted stats fit 100 plus 100 a level:
		// healthLvl 2 gives 300, agilityLvl 1 gives 200, and water, with no upgrade, stays at 100.
		Boot("LevelEnded=2", "XP=50", "healthLvl=2", "agilityLvl=1");
		Do("level 3", "wait 0.1");
		Assert.Equal((300, 300, 200, 100), (Pc.healthMax, Pc.healthCurrent, Pc.energyMax, Pc.waterMax));
		Assert.Equal(50, Gm.playerInfo.XP);
		Assert.Equal("Find and eat 3 pumpkins at the Northern Village", Pc.TEXTMISS.text);
		Assert.Contains("timed ads off", Out);
		Assert.NotNull(Find("Sounder(Clone)"));
		Assert.NotNull(Find("GMHZ_Show(Clone)"));
		Assert.True(Gm.totObj.gameObject.activeSelf);
		Assert.Equal((GameManager.GameState.Pause, 0f), (Gm.gameState, Time.timeScale));

		// A sprint during the tutorial pause leaves energy at 200; closing the tutorial frees time
		// and writes tutor=1 to the prefs file.
		Do("run", "tutorial");
		Assert.Equal(200, Pc.energyCurrent);
		Assert.Equal((GameManager.GameState.Play, 1f), (Gm.gameState, Time.timeScale));
		Assert.False(Gm.totObj.gameObject.activeSelf);
		Assert.Contains("tutor=1", File.ReadAllLines(prefs));
	}

	[Fact]
	public void Win_pays_advances_saves_and_the_win_screen_restarts_or_goes_on()
	{
		Level(4, "LevelEnded=5", "xpCurrency=10", "XP=0");
		Do("win");
		// Winning level 4 pays 500: the wallet goes from 10 to 510, XP from 0 to 500, and the
		// current level advances to 5 and is saved.
		Assert.Equal((5, 500 + 10, 500), (Gm.playerInfo.LevelCurrent, Gm.playerInfo.xpCurrency, Gm.playerInfo.XP));
		Assert.Equal("500", Gm.win_gold.text);
		Assert.True(Gm.screenWin.activeSelf);
		Assert.False(Gm.screenGame.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("MIBEVO_Show: ad shown", Out);
		Assert.Equal(5, PlayerPrefs.GetInt("LevelCurrent"));

		Do("restartwin", "wait 0.1");
		// restartwin replays the level just won, so the current level goes back from 5 to 4 and
		// time runs again.
		Assert.Equal((4, 1f), (Gm.playerInfo.LevelCurrent, Time.timeScale));
		Do("win", "next", "wait 0.1");
		Assert.Equal(5, Gm.playerInfo.LevelCurrent);
		Assert.Equal("Kill 3 werewolfs", Pc.TEXTMISS.text);
	}

	[Fact]
	public void Winning_level_15_keeps_it_and_restartwin_replays_the_level_won()
	{
		Level(14);
		Do("win", "restartwin", "wait 0.1");
		Assert.Equal(14, Gm.playerInfo.LevelCurrent);
		Do("win", "next", "wait 0.1", "win");
		// Level 15 has no next level, so a win there leaves the current level at 15 and restartwin
		// replays 15 without stepping back.
		Assert.Equal(15, Gm.playerInfo.LevelCurrent);
		Do("restartwin", "wait 0.1");
		Assert.Equal(15, Gm.playerInfo.LevelCurrent);
	}

	[Fact]
	public void Pause_and_play_freeze_and_free_time_and_restart_reloads_the_level()
	{
		Level(6);
		Do("pause");
		Assert.Equal((GameManager.GameState.Pause, 0f), (Gm.gameState, Time.timeScale));
		Assert.True(Gm.screenPause.activeSelf);
		int food = Pc.foodCurrent;
		Do("run", "wait 10");
		// While paused neither a sprint nor ten seconds of waiting change food or energy.
		Assert.Equal((food, 100), (Pc.foodCurrent, Pc.energyCurrent));
		Do("play");
		Assert.Equal((GameManager.GameState.Play, 1f), (Gm.gameState, Time.timeScale));
		Assert.False(Gm.screenPause.activeSelf);
		Do("joy 0 1", "wait 1", "pause", "restart", "wait 0.1");
		Assert.Equal(Pc.stPos.position, Horse.position);
		Assert.Equal(6, Gm.playerInfo.LevelCurrent);
	}

	[Fact]
	public void Progress_survives_a_restart_of_the_program()
	{
		Level(1, "LevelEnded=0");
		Do("win");
		Engine.Quit();
		// The prefs file is not rewritten, so the boot reads what the win saved.
		Commands.Boot(prefs);
		Do("wait 0.1");
		Assert.Equal("completed", Sprite(1));
		Do("level 2", "wait 0.1");
		// The win of level 1 paid 100 and set LevelEnded to 1, so level 2 opens.
		Assert.Equal((2, 1, 100), (Gm.playerInfo.LevelCurrent, Gm.playerInfo.LevelEnded, Gm.playerInfo.xpCurrency));
	}
}
