// Stand-in for the Google Analytics plugin: keeps and logs what it is sent.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleAnalyticsManager
{
	public static List<string> sent = new List<string>();
	static string screen;

	public static void Init(string trackingId)
	{
		// Only logs; nothing is sent.
		Debug.Log("[Analytics stand-in] init " + trackingId);
	}

	public static void SetScreen(string name)
	{
		screen = name;
		Keep("screen " + name);
	}

	public static void SendEvent(string category, string action, string label, long value)
	{
		Keep("event " + category + "/" + action + "/" + label + "/" + value + " on " + screen);
	}

	static void Keep(string line)
	{
		sent.Add(line);
		Debug.Log("[Analytics stand-in] " + line);
	}
}
