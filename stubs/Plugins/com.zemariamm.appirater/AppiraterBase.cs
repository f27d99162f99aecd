// Stand-in for the Appirater Java plugin (the rating dialog) that RatingAndroid reaches through
// AndroidJavaClass. _show opens the dialog; Answer is the player pressing one of its buttons.
using UnityEngine;

namespace com.zemariamm.appirater
{
	public static class AppiraterBase
	{
		static string callbackName;
		public static bool open;

		public static void _setCallbackName(string name) { callbackName = name; }

		public static bool _show()
		{
			open = true;
			Debug.Log("[Appirater stand-in] rating dialog shown");
			return true;
		}

		public static void Answer(string option)
		{
			if (!open) return;
			open = false;
			GameObject.Find(callbackName).SendMessage("ButtonPressed", option);
		}
	}
}
