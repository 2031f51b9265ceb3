using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game and plays it from the commands on standard input, printing the screen after each.
/// An argument names the scene to load first instead of SceneBoot.
/// </summary>
public static class Program
{
	public static void Main(string[] pArgs)
	{
		Console.OutputEncoding = Encoding.UTF8;
		GameHost.Setup(pArgs.Length > 0 ? pArgs[0] : BootScene.NAME);

		string line;
		while (!CommandRunner.quit && !StandIn.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.Write(CommandRunner.Execute(line));
		}
	}
}
