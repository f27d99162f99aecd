/*
 * Binds a static Java class of an Android rating plugin once. Show returns that plugin's answer,
 * and SetCallbackName tells it which Unity object to message.
 */
using UnityEngine;

public static class RatingAndroid
{
    private static AndroidJavaClass pluginClass;

    static RatingAndroid()
    {
		pluginClass = new AndroidJavaClass("com.zemariamm.appirater.AppiraterBase");
    }
	
	public static bool Show() 
	{
		bool b = false;
		b = pluginClass.CallStatic<bool>("_show");
		return b;
	}

	public static void SetCallbackName(string name)
	{
		pluginClass.CallStatic("_setCallbackName", new object[] { name });
	}
}
