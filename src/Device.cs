using UnityEngine;

public static class Device
{
	/// <summary>
	/// Screen width over height, e.g. 1.7777 for 16:9.
	/// </summary>
	public static float UIRange
	{
		get { return (float)Screen.width / Screen.height; }
	}
}
