/*
 * Maps a settings slider between the two ends of a line. Start measures the line from its renderer
 * bounds and lays panes 1 and 2 edge to edge after pane 0. UpdateSlider then places the knob from
 * the saved effect volume, music volume or quality. UpdateValue does the reverse: it turns the
 * knob's x into a 0–1 fraction, saves it and, for music, also sets the live volume.
 */
using UnityEngine;

public class SliderController : MonoBehaviour
{

	public enum SettingMode {sound, music, quality};

	public GameObject line, slider;
	public GameObject[] panes;

	public float minPos = -2, maxPos = 1.9f;
	
	public SettingMode settingMode;

	public float minPos2, maxPos2;

	void Start ()
	{
		minPos2 = line.transform.localPosition.x - line.GetComponent<Renderer>().bounds.size.x / 2;
		maxPos2 = line.transform.localPosition.x + line.GetComponent<Renderer>().bounds.size.x / 2;

		// sometimes the objects are offset
		Vector3 pos = panes[1].transform.localPosition;
		// Pane 1's centre is put half of each pane's width past pane 0's centre, so the two panes
		// touch.
		pos.x = panes[0].transform.localPosition.x + panes[0].GetComponent<Renderer>().bounds.size.x/2 + panes[1].GetComponent<Renderer>().bounds.size.x/2;
		panes[1].transform.localPosition = pos;

		pos = panes[2].transform.localPosition;
		pos.x = panes[1].transform.localPosition.x + panes[1].GetComponent<Renderer>().bounds.size.x/2 + panes[2].GetComponent<Renderer>().bounds.size.x/2;
		panes[2].transform.localPosition = pos;

		UpdateSlider();
	}

	private void UpdateSlider()
	{
		float newPos = minPos2;

		if(settingMode == SettingMode.sound)
		{
			newPos += (maxPos2-minPos2) * PlayerPrefs.GetFloat("effectVolume", 0.5f);
		}
		else if(settingMode == SettingMode.music)
		{
			newPos += (maxPos2-minPos2) * PlayerPrefs.GetFloat("menuVolume", 0.5f);
		}
		else if(settingMode == SettingMode.quality)
		{
			// Quality 0 leaves the knob at the left end, 1 puts it in the middle and 2 at the
			// right end.
			if(PlayerPrefs.GetInt("quality", 0) == 1)
				newPos += (maxPos2-minPos2) / 2;
			else if(PlayerPrefs.GetInt("quality", 0) == 2)
				newPos += (maxPos2-minPos2);
		}
		
		Vector3 pos = slider.transform.localPosition;
		pos.x = newPos;
		slider.transform.localPosition = pos;
	}

	public void UpdateValue()
	{
		float range = maxPos2-minPos2;
		// With ends at -2 and 2 and the knob at 1, the value is (1 + 2) / 4 = 0.75.
		float value = (slider.transform.localPosition.x-minPos2)/range;

		if(settingMode == SettingMode.sound)
		{
			PlayerPrefs.SetFloat("effectVolume", value);
		}
		else if(settingMode == SettingMode.music)
		{
			PlayerPrefs.SetFloat("menuVolume", value);
			
			if(NoDestroyControl.audioSource != null)
			{
				NoDestroyControl.audioSource.volume = value;
			}
		}
		else if(settingMode == SettingMode.quality)
		{
			int quality = 0;

			// Values of 0.25 or less give quality 0, up to 0.75 give 1, and above that give 2. For
			// example, 0.6 gives 1. UpdateSlider then snaps the knob onto that step.
			if(value > 0.25f)
			{
				quality++;
				if(value > 0.75f)
					quality++;
			}
			
			PlayerPrefs.SetInt("quality", quality);
			UpdateSlider();
		}
	}
}
