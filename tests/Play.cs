using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a fresh game for each test (every static field of the game as before the first test, the
/// engine stand-in reset) and plays it through the example's commands.
/// </summary>
public static class Play
{
	static List<KeyValuePair<FieldInfo, object>> snapshot;
	public static StringWriter Log;

	public static void Fresh(params (string key, object value)[] savedPrefs) { Fresh(null, savedPrefs); }

	/// <summary>A start as the example's own, the preferences kept in prefsFile when it is named.</summary>
	public static void Fresh(string prefsFile, params (string key, object value)[] savedPrefs)
	{
		if (snapshot == null)
			snapshot = Statics().Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
		foreach (var pair in snapshot)
			pair.Key.SetValue(null, Copy(pair.Value));
		EngineHost.Reset();
		Debug.writer = Log = new StringWriter();
		if (prefsFile != null) PlayerPrefs.KeepIn(prefsFile);
		foreach (var pref in savedPrefs)
		{
			if (pref.value is int) PlayerPrefs.SetInt(pref.key, (int)pref.value);
			else PlayerPrefs.SetString(pref.key, (string)pref.value);
		}
		Shell.Start();
	}

	static IEnumerable<FieldInfo> Statics()
	{
		return new[] { typeof(Global).Assembly, typeof(Scenes).Assembly }.SelectMany(a => a.GetTypes())
			.Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
	}

	static object Copy(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is IList || value is IDictionary)
		{
			object copy = Activator.CreateInstance(value.GetType());
			if (value is IList) foreach (object item in (IList)value) ((IList)copy).Add(item);
			else foreach (DictionaryEntry e in (IDictionary)value) ((IDictionary)copy).Add(e.Key, e.Value);
			return copy;
		}
		return value;
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
			Shell.Execute(command, output);
		return output.ToString();
	}

	public static string Screen() { return Do("show"); }

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>From a fresh start with the tutorial done, the map opened from the menu.</summary>
	public static void ToMap()
	{
		Do("wait 4", "tap Play", "tap Next", "tap Next", "tap Next");
	}

	/// <summary>Into level 1 from the map, the start delay passed.</summary>
	public static void ToLevel()
	{
		ToMap();
		Do("tap Play", "wait 1.5", "wait 3.5");
		Assert.Equal("sc1", Application.loadedLevelName);
	}
}
