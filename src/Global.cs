/*
 * Holds static state shared across scenes: score, level, pause, rating and ad flags, and the async
 * load handle. Two helpers read a date string from PlayerPrefs and compare it with the current
 * time.
 */
using UnityEngine;
using System;

public class Global : MonoBehaviour {
	public static Action Back;
	public static int score;
	public static int currLv = 1;
	public static int previousLevel = 0;
	public static int playedLvCont = 0; 
	public static bool justRated = false;
	public static bool adShowedAfterLv = false;
	public static bool pause = false;
	public static TimeSpan lockTime = new TimeSpan(1, 0, 0);
	public static AsyncOperation loadOperation;
	public static bool inGame = false;
	
	void Start () {
	
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Returns true only while less than lockTime, one hour, has passed since the stored time. For
	/// example, 30 minutes ago gives true and 90 minutes ago gives false. A missing key gives
	/// false, and an unparsable string leaves deadLine at DateTime.MinValue, which also gives
	/// false.
	/// </summary>
	public static bool TimeElapsed(string prefsKey) {
		string savedTime = PlayerPrefs.GetString(prefsKey, String.Empty);
		
		if (savedTime != String.Empty) {
	     
			DateTime deadLine;
			
			DateTime.TryParse(savedTime, out deadLine);
	     
			TimeSpan deltaTime = DateTime.Now.Subtract(deadLine);
	     
			if (deltaTime>= lockTime)
				return false;
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Returns the time since the stored moment, or zero when the key is missing. An unparsable
	/// string measures from DateTime.MinValue.
	/// </summary>
	public static TimeSpan GetTimeDelta(string prefsKey) {
		string savedTime = PlayerPrefs.GetString(prefsKey, String.Empty);
	     
	    if (savedTime != String.Empty) {
	     
			DateTime deadLine;
			
			DateTime.TryParse(savedTime, out deadLine);
	     
			TimeSpan deltaTime = DateTime.Now.Subtract(deadLine);
	     
			return deltaTime;
		}
		
		return new TimeSpan(0, 0, 0);
	}
}
