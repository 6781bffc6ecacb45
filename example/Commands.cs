// The start's typed commands, in place of the touch screen and the editor. A touch or a button runs
// what the scene wires to it, then one frame; a button works only while it is on the screen, not
// covered and not locked.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
	static readonly string[] buttons = { "run", "jump", "attack", "eat", "pause", "play", "tutorial", "restart", "restartwin", "next", "menu 0", "menu 1" };

	public static void Boot(string prefsFile)
	{
		PlayerPrefs.file = prefsFile;
		Scenes.Register();
		Engine.Start("menu");
		Engine.Frame(0.02f);
	}

	public static void Run(string line)
	{
		line = string.Join(" ", line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		string word = line.Split(' ')[0];
		string rest = line.Substring(word.Length).Trim();
		try
		{
			switch (word)
			{
				case "":
					return;
				case "wait":
					Engine.Run(Num(rest));
					return;
				case "show":
					Console.WriteLine(Engine.scene == "menu" ? ShowMenu() : ShowGame(GameManager.Instance, PlayerController.Instance));
					return;
				case "inspect":
					Console.WriteLine(Inspect(rest));
					return;
			}
			if (!(Engine.scene == "menu" ? Menu(word, rest) : Game(word, line, rest)))
				return;
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("bad command: " + line);
			return;
		}
		catch (Exception e)
		{
			Debug.Log("Exception in " + line + ": " + e);
		}
		Engine.Frame(0.02f);
	}

	static bool Menu(string word, string rest)
	{
		MenuManager mm = Object.FindObjectOfType<MenuManager>();
		switch (word)
		{
			case "level":
				// Level button N, found while the level list is hidden too.
				if (Refused(Engine.All().FirstOrDefault(g => g.name == "Level " + rest), "level " + rest, false))
					return false;
				mm.LoadLevel(int.Parse(rest));
				return true;
			case "survival":
				mm.LoadSurvival();
				return true;
			case "reset":
				mm.ResetPlayerData();
				return true;
			case "clear":
				mm.Clear();
				return true;
			case "url":
				mm.OpenGameURL(rest);
				return true;
		}
		Console.WriteLine("not a command of the menu scene: " + word + " " + rest);
		return false;
	}

	static bool Game(string word, string line, string rest)
	{
		GameManager gm = GameManager.Instance;
		PlayerController pc = PlayerController.Instance;
		switch (word)
		{
			case "joy":
				string[] xy = rest.Split(' ');
				gm.SetJoy(new Vector2(Num(xy[0]), Num(xy[1])));
				return true;
			case "win":
				gm.Win();
				return true;
			case "breed":
				pc.TestBreed();
				return true;
			case "horse":
				Object.FindObjectOfType<SpawnBot>().SpawnHorse();
				return true;
		}
		if (buttons.Contains(line))
			return Click(line, gm, pc);
		Console.WriteLine("not a command of the game scene: " + line);
		return false;
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static bool Click(string name, GameManager gm, PlayerController pc)
	{
		GameObject b = GameObject.Find(name);
		// The pause screen and the tutorial cover the game screen's controls.
		if (Refused(b, name, b != null && b.transform.parent.name == "GameMenu" && (gm.screenPause.activeSelf || gm.totObj.gameObject.activeSelf)))
			return false;
		switch (name)
		{
			case "run":
				pc.PlayerRun();
				b.GetComponent<Button>().GetComponentsInChildren<btnCd>()[0].SetTimer(5);
				break;
			case "jump":
				pc.PlayerJump();
				break;
			case "attack":
				pc.PlayerAttack();
				b.GetComponent<Button>().GetComponentsInChildren<btnCd>()[0].SetTimer(1);
				break;
			case "eat":
				pc.PlayerFood();
				break;
			case "pause":
				gm.ChangeState("Pause");
				gm.screenPause.SetActive(true);
				break;
			case "play":
				gm.ChangeState("Play");
				gm.screenPause.SetActive(false);
				break;
			case "tutorial":
				gm.SaveTutor();
				gm.ChangeState("Play");
				gm.totObj.gameObject.SetActive(false);
				break;
			case "restart":
				gm.LevelRestart();
				break;
			case "restartwin":
				gm.LevelRestartWin();
				break;
			case "next":
				gm.LevelNext();
				break;
			default:
				gm.LoadMenu(name == "menu 1" ? 1 : 0);
				break;
		}
		return true;
	}

	static bool Refused(GameObject b, string name, bool covered)
	{
		if (b != null && b.GetComponent<Button>().interactable && !covered)
			return false;
		Console.WriteLine("the " + name + " button is not on the screen or is locked");
		return true;
	}

	static string ShowMenu()
	{
		MenuManager mm = Object.FindObjectOfType<MenuManager>();
		return "scene menu, showing the " + (mm.lvls.activeSelf ? "level list" : "mode choice") + (mm.textLoading.activeSelf ? ", loading" : "") + "\nlevels: "
			+ string.Join(", ", mm.level_buttons.Select((b, i) => (i + 1) + " " + b.sprite.name));
	}

	static string ShowGame(GameManager gm, PlayerController pc)
	{
		Transform pl = pc.player.transform;
		string F(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);
		string Stat(string n, int cur, int max, Image bar, Animator low) => n + " " + cur + "/" + max + " (bar " + F(bar.fillAmount) + (low.GetBool("LOW") ? ", LOW" : "") + ")";
		string screens = string.Join(", ", new[] { gm.screenGame, gm.screenPause, gm.screenWin, gm.screenLose, gm.totObj.gameObject }.Where(s => s.activeSelf).Select(s => s.name));
		string near = string.Join("; ", Engine.Live().Where(g => g != pl.gameObject && new[] { "Animal", "Wizard", "food", "water", "ally", "neutral" }.Contains(g.tag))
			.Select(g => (g, d: Vector3.Distance(g.transform.position, pl.position))).Where(t => t.d < 70).OrderBy(t => t.d).Take(10)
			.Select(t => t.g.name + " " + F(t.d) + (t.g.GetComponent<BotController>() is BotController b ? " health " + b.healthCurrent + (b.agressive ? " hostile" : "") : "")));
		return "scene game, state " + gm.gameState + ", " + (gm.playerInfo.GameMode == 0 ? "campaign level " + gm.playerInfo.LevelCurrent : "survival") + ", finished " + gm.playerInfo.LevelEnded
			+ "\n" + Stat("health", pc.healthCurrent, pc.healthMax, pc.barHealth, pc.inHp) + ", " + Stat("energy", pc.energyCurrent, pc.energyMax, pc.barEnergy, pc.ibEn)
			+ ", " + Stat("food", pc.foodCurrent, pc.foodMax, pc.barFood, pc.inFd) + ", " + Stat("water", pc.waterCurrent, pc.waterMax, pc.barWater, pc.inWt)
			+ "\nXP " + gm.playerInfo.XP + " (bar " + F(gm.xpBar.fillAmount) + "), player level " + pc.counterLEVEL.text + ", gold " + gm.CurrencyText.text + ", allies " + gm.playerInfo.allyAmount + ", children " + gm.playerInfo.childAmount
			+ "\nmission: " + pc.TEXTMISS.text + (pc.TEXTINFO.enabled && !string.IsNullOrEmpty(pc.TEXTINFO.text) ? " | " + pc.TEXTINFO.text : "")
			+ "\nscreens: " + screens + (gm.screenWin.activeSelf ? " (won " + gm.win_gold.text + " gold)" : "")
			+ "\neat button: " + (pc.btnFood.activeInHierarchy ? pc.btnFood.GetComponent<Image>().sprite.name : "hidden")
			+ "\nhorse at " + pl.position + ", heading " + F(pl.rotation.eulerAngles.y) + ", clip " + pc.anim.clip
			+ "\nnear: " + (near == "" ? "nothing" : near);
	}

	// What the editor's inspector shows of an object: its state, position and its components'
	// public fields.
	static string Inspect(string name)
	{
		GameObject g = Engine.All().FirstOrDefault(o => o.name == name);
		if (g == null)
			return "no object named " + name;
		string text = name + (g.activeSelf ? " (active)" : " (inactive)") + " at " + g.transform.position + ", tag " + g.tag;
		foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
			text += "\n  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + " = " + Value(f.GetValue(c))));
		return text;
	}

	static string Value(object v)
	{
		if (v is Object o)
			return o == null ? "none" : o.name;
		if (v is Array a)
			return "[" + string.Join(", ", a.Cast<object>().Select(Value)) + "]";
		if (v != null && v.GetType().IsNested && !v.GetType().IsEnum)
			return "{" + string.Join(", ", v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + " = " + Value(f.GetValue(v)))) + "}";
		return v == null ? "none" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
