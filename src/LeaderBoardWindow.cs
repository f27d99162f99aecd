/*
 * A one-button message window with a no-internet mode and a not-logged mode, each setter rewriting
 * the message and the button label. Pressing the button starts sign-in only in the not-logged mode
 * and always hides the window.
 */
using UnityEngine;

public class LeaderBoardWindow : MonoBehaviour
{
    private enum LeaderBoardState
    {
        noInternet,
        notLogged
    };

    public TextMesh text;
    public GameObject button;

    /// <summary>
    /// Holds noInternet, the first enum value, until a setter runs.
    /// </summary>
    private LeaderBoardState state;

    void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void SetNoInternet()
    {
        state = LeaderBoardState.noInternet;
        button.GetComponentInChildren<TextMesh>().text = "OK";
        text.text = "Internet is not available.\nPlease connect to the Internet.";
    }

    public void SetNotLogged()
    {
        state = LeaderBoardState.notLogged;
        button.GetComponentInChildren<TextMesh>().text = "Log In";
        text.text = "You are not logged\nto game services.";
    }

    public void ButtonPressed()
    {
        Debug.Log("ButtonPressed");

        if (state == LeaderBoardState.notLogged)
        {
            GameServices.AuthenticatePlayer();
        }
        
        gameObject.SetActive(false);
    } 
}
