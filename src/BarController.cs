/*
 * Draws a segmented bar for HP or armor as a fraction of its maximum. Each frame Update reads the
 * current and maximum values from gunBase's Status and divides them. SetValue then decides which
 * segments are shown and how wide the last one is. Start records the first segment's size and
 * position, and every segment reuses them.
 */
using UnityEngine;

public class BarController : MonoBehaviour {
	public enum BarType { healthBar, armorBar };
	public GameObject gunBase;
	public GameObject[] bars;
	private float minBarPos, maxBarPos;
	private float maxBarSize;
	public TextMesh text;
	public BarController.BarType barType;
	
	void Start() {
		if(bars.Length > 0) {
			// This is the first segment's left edge: its centre x minus half its world-space
			// renderer width. A partial segment's centre is placed between this edge and the full
			// centre.
			minBarPos = bars[0].transform.localPosition.x - bars[0].GetComponent<Renderer>().bounds.size.x / 2;
			maxBarPos = bars[0].transform.localPosition.x;
			maxBarSize = bars[0].transform.localScale.x;
		}
	}
	
	void Update() {
		int curr = (barType == BarType.healthBar) ? gunBase.GetComponent<Status>().Hp : gunBase.GetComponent<Status>().Armor;
		int max = (barType == BarType.healthBar) ? gunBase.GetComponent<Status>().basicHpMax : gunBase.GetComponent<Status>().basicArmorMax;
		// Both values are cast to float so the result keeps its fraction.
		float percent = (float)curr/(float)max;
		SetValue(percent);
	}
	
	void SetValue(float barProgres) {
		if(barProgres < 0)
			barProgres = 0;
		
		foreach(GameObject el in bars) {
			el.SetActive(false);
		}

		// Segment i is shown while i < barProgres. For example, 1.4 shows segment 0 at full width
		// and segment 1 at 0.4 scale, centred at minBarPos + 0.4 * (maxBarPos - minBarPos).
		// Indices at or past bars.Length are skipped, so a value above the segment count just
		// fills every segment.
		for(int i=0; i<barProgres; i++) {
			if(i< bars.Length && bars[i] != null) {
				float posX = maxBarPos;
				float barSize = maxBarSize;
				 
				if((barProgres - i) < 1) {
					barSize = barSize * (barProgres - i);
					posX = minBarPos + (maxBarPos - minBarPos) * (barProgres - i);
				}
				Vector3 temp = bars[i].transform.localScale;
				temp.x = barSize;
				bars[i].transform.localScale = temp;
				Vector3 position = bars[i].transform.localPosition;
				position.x = posX;
				bars[i].transform.localPosition = position;
				bars[i].SetActive(true);
			} 
		}
	}
}
