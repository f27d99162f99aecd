/*
 * Paints a full-screen texture whose alpha moves toward AlphaTo by one hundredth of the remaining
 * gap on each OnGUI call. FadeIn and FadeOut restart the alpha from the opposite end.
 */
using UnityEngine;

public class Fadein : MonoBehaviour {
	public Texture2D bg;
	public float AlphaTo;
	public float alpha = 1f;
	// Use this for initialization
	void Start () {
		// A positive AlphaTo set in the inspector makes the texture start transparent and fade
		// toward that value.
		if(AlphaTo > 0f) {
			alpha = 0f;
		}
	}
	
	public void FadeIn() {
		AlphaTo = 0f;
		alpha = 1f;
	}
	
	public void FadeOut() {
		AlphaTo = 1f;
		alpha = 0f;
	}
	
	void OnGUI()
	{
		if (bg) {
			alpha += (AlphaTo - alpha) / 100;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bg);
		}
	}
}
