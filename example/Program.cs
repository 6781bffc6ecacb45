// The start: opens the menu scene, as Unity's player does, then reads one command a line until
// quit or the end of input, and saves PlayerPrefs on the way out.
using System;
using UnityEngine;

public static class Program
{
	static void Main()
	{
		Commands.Boot("PlayerPrefs.txt");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Commands.Run(line);
		Engine.Quit();
	}
}
