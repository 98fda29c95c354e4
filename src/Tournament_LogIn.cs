/*
 * Two panels that share one pattern. Opening either one fills the email field, locked, from
 * Facebook when logged in, or clears it. Submit checks the input, registers its own handlers on
 * the shared API, and then starts the request through the hub. The finish handler reads the shared
 * success and message to decide what to show.
 */
using Essentials;
using UnityEngine;
using UnityEngine.UI;

public class Tournament_ForgotPassword : MonoBehaviour {
    public InputField emailID;

    private void Start() {
    }

    private void OnEnable() {
        if (Facebook.Unity.FB.IsLoggedIn) {
            emailID.text = Controller_.AppController.FBEmailId;
            emailID.interactable = false;
        }
        else {
            emailID.text = string.Empty;
            emailID.interactable = true;
        }
    }

    private void Update() {
    }

    public void Submit() {
        // Only emptiness is checked here; any non-empty text is sent as the email.
        if (emailID.text.Equals(string.Empty)) {
            Controller_.AppController.ShowPopUp("Enter emailid");
        }
        else {
            // Handlers must be registered before the call, since the coroutine fires the start
            // event on its first step, inside StartCoroutine.
            TournamentScript.tournament.tournamentAPI.RequestStart(ForgotPasswordRequestOnStart);
            TournamentScript.tournament.tournamentAPI.RequestComplete(ForgotPasswordRequestOnFinish);
            TournamentScript.tournament.ForgotPassword(emailID.text);
        }
    }

    private void ForgotPasswordRequestOnStart() {
        Controller_.AppController.ShowToast("Request started");
    }

    private void ForgotPasswordRequestOnFinish() {
        // Both outcomes show the server's message, or the transport error recorded by Failed.
        if (TournamentScript.tournament.GetSuccess().Equals("true")) {
            Controller_.AppController.ShowPopUp(TournamentScript.tournament.GetMessage());
        }
        else {
            Controller_.AppController.ShowPopUp(TournamentScript.tournament.GetMessage());
        }
    }
}

public class Tournament_LogIn : Essetials {
    public InputField emailID;
    public InputField password;

    private void Start() {
    }

    private void OnEnable() {
        if (Facebook.Unity.FB.IsLoggedIn) {
            emailID.text = Controller_.AppController.FBEmailId;
            emailID.interactable = false;
        }
        else {
            emailID.text = string.Empty;
            emailID.interactable = true;
        }
    }

    private void Update() {
    }

    public void Submit() {
        // Checks run in order: email format, then empty email, then empty password. Only the first
        // failure's popup shows.
        if (IsValidEmail(emailID.text) == false) {
            Controller_.AppController.ShowPopUp("Please Enter Valid EmailId");
        }
        else if (emailID.text.Equals(string.Empty)) {
            Controller_.AppController.ShowPopUp("Please Enter EmailId");
        }
        else if (password.text.Equals(string.Empty)) {
            Controller_.AppController.ShowPopUp("Please Enter Password");
        }
        else {
            TournamentScript.tournament.tournamentAPI.RequestStart(LoginRequestOnStart);
            TournamentScript.tournament.tournamentAPI.RequestComplete(LoginRequestOnFinish);
            TournamentScript.tournament.Login(emailID.text, password.text);
        }
    }

    public void Forgot() {
        TournamentScript.tournament.SwitchScreen(TournamentScript.tournament.Tournament_ForgotPassword);
    }

    private void LoginRequestOnStart() {
        // The start toast is skipped when running in the editor.
        if (!Application.isEditor) {
            Controller_.AppController.ShowToast("Request started");
        }
    }

    private void LoginRequestOnFinish() {
        if (TournamentScript.tournament.GetSuccess().Equals("true")) {
            Controller_.AppController.ShowToast("Login success");
            // On success the entered email and password are kept in a new TempUser before Main
            // opens. On failure any TempUser is dropped and the message is shown.
            TournamentScript.tournament.CreateTempUser();
            TournamentScript.tournament.GetTempUser().emailid = emailID.text;
            TournamentScript.tournament.GetTempUser().password = password.text;
            TournamentScript.tournament.SwitchScreen(TournamentScript.tournament.Tournament_Main);
        }
        else {
            TournamentScript.tournament.DeleteTempUser();
            Controller_.AppController.ShowPopUp(TournamentScript.tournament.GetMessage());
        }
    }
}
