/*
 * Holds one wave's bug count for each type and weighted spawn chances for those types. Awake
 * totals the counts and pads or trims the weights to match the number of types. WaveManager calls
 * SpawnBug to choose a type and BugAdded to record each spawn, so SpawnBug moves away from types
 * whose quota is full.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{
	[System.NonSerialized]
	public int totalBugCount;

	private int totalProbability;

	public int[] bugCount;
	private int[] addedBugCount;

	public int[] bugProbability;

	/// <summary>
	/// Weight WaveManager uses when choosing this wave in loop mode.
	/// </summary>
	public float propabilty;

	private int temp;

	void Awake ()
	{
		addedBugCount = new int[bugCount.Length];

		for (int i = 0; i < addedBugCount.Length; ++i)
		{
			addedBugCount[i] = 0;
			totalBugCount += bugCount[i];
		}

		// Weights {5,5} with three types become {5,5,0}; the third type is then reached only by
		// the fallback scan.
		if (bugCount.Length != bugProbability.Length)
		{
			int[] temp = bugProbability.Clone() as int[];
			bugProbability = new int[bugCount.Length];
			for (int i = 0; i < bugProbability.Length; ++i)
			{
				if (i < temp.Length)
				{
					bugProbability[i] = temp[i];
				}
				else
				{
					bugProbability[i] = 0;
				}
			}
		}

		foreach(int prob in bugProbability)
		{
			totalProbability += prob;
		}
	}

	public void BugAdded(int bugIndex)
	{
		if (bugIndex < 0 || bugIndex >= addedBugCount.Length)
		{
			return;
		}

		++addedBugCount[bugIndex];
	}

	public int SpawnBug()
	{
		// With no positive total weight, type 0 is always returned.
		if (totalProbability <= 0)
			return 0;

		// Weighted pick: weights {2,3} give a total of 5, so num 0–1 picks type 0 and num 2–4
		// picks type 1.
		int num = Random.Range(0, totalProbability);

		int tempCount = 0;

		int index = 0;

		for (int i = 0; i < bugProbability.Length; ++i)
		{
			tempCount += bugProbability[i];

			if (num < tempCount)
			{
				index = i;
				break;
			}
		}

		// Keeps the chosen type while it has bugs left; otherwise the scan below starts after it.
		for (int i = 0; i < bugCount.Length; ++i)
		{
			if (index == i)
			{
				if (addedBugCount[i] < bugCount[i])
				{
					return i;
				}
				else
				{
					index = i + 1;
					break;
				}
			}
		}

		// Starting after the full type and wrapping around, the scan checks every other type; if
		// all are full it returns 0.
		for (int i = 0; i < bugCount.Length - 1; ++i)
		{
			int temp = (i + index) % bugCount.Length;
			if (addedBugCount[temp] < bugCount[temp])
			{
				return temp;
			}
		}

		return 0;
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
