/*
 * Entry screen: opening it logs out of Facebook if needed and resets the score. Its buttons open
 * sign-up or login through the hub, or start Facebook login.
 */
using Essentials;
using UnityEngine;
using UnityEngine.UI;

public class Tournament_Entry : MonoBehaviour {

    private void Start() {
    }

    private void OnEnable() {
        if (Facebook.Unity.FB.IsLoggedIn)
            Facebook.Unity.FB.LogOut();
        Controller_.AppController.ResetScore();
    }

    private void Update() {
    }

    public void SignUp() {
        TournamentScript.tournament.SwitchScreen(TournamentScript.tournament.Tournament_SignUp);
    }

    public void Login() {
        TournamentScript.tournament.SwitchScreen(TournamentScript.tournament.Tournament_Login);
    }

    public void LoginFB() {
        Controller_.AppController.LoginFB();
    }
}
