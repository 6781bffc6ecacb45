using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as a player does, with PlayerPrefs in a file of the test's own, and types
// commands into it.
public abstract class Harness : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();

	protected Harness()
	{
		Console.SetOut(output);
		UnityEngine.Random.InitState(7);
	}

	protected string Out => output.ToString();
	protected GameManager Gm => GameManager.Instance;
	protected PlayerController Pc => PlayerController.Instance;
	protected Transform Horse => Pc.player.transform;

	// Boots with these saved PlayerPrefs lines, such as "LevelEnded=3".
	protected void Boot(params string[] saved)
	{
		File.WriteAllLines(prefs, saved);
		Commands.Boot(prefs);
	}

	// A campaign level (0 for survival) with the tutorial already seen and every level open.
	protected void Level(int level, params string[] saved)
	{
		Boot(new[] { "tutor=1", "LevelEnded=15" }.Concat(saved).ToArray());
		Do(level == 0 ? "survival" : "level " + level, "wait 0.1");
	}

	protected void Do(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Run(line);
	}

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static T[] All<T>() where T : Component => Engine.Live().Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

	// Puts an object dz units ahead of the horse, where its front trigger is at 1.5.
	protected void Ahead(GameObject g, float dz = 1.5f)
	{
		g.transform.position = Horse.position + Horse.forward * dz;
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}
}
