using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game and plays it from the commands on standard input, printing the screen after each.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		GameHost.Setup();

		string line;
		while (!CommandRunner.quit && !StandIn.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.Write(CommandRunner.Execute(line));
		}
	}
}
