/*
 * Closes the no-videos popup by hiding it and the lock through MainBasic.instance.
 */
using UnityEngine;

public class NoVideosPopup : MonoBehaviour
{
    [System.NonSerialized]
    public MainBasic mainBasic;

    public void Close()
    {
        MainBasic.instance.ToggleNoVideoPopup(false);
        MainBasic.instance.ToggleLock(false);
    }
}
