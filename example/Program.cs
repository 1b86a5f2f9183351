// The host: starts the game as a phone would and turns typed commands, one a line, into touches and frames.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Host.Execute(line); }
			catch (ArgumentException e) { Console.WriteLine(e.Message); }
		}
	}
}
