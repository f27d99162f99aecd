/*
 * Sends debug output to an auto-flushing Player.log and keeps player prefs in PlayerPrefs.txt. It
 * then runs the command shell on the console until input ends.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		using (StreamWriter log = new StreamWriter("Player.log") { AutoFlush = true })
		{
			EngineHost.Reset();
			Debug.writer = log;
			PlayerPrefs.KeepIn("PlayerPrefs.txt");
			Shell.Run(Console.In, Console.Out);
		}
	}
}
