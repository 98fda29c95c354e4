/*
 * Serves as the tournament hub that the other screens reach through the static `tournament` field.
 * Each OnEnable builds a fresh TournamentAPI and ScreenStack and hides the panels. It then opens
 * Main if a current user is saved, or Entry otherwise. Screens register their handlers on
 * `tournamentAPI`, then call a wrapper here that runs the request coroutine on this component and
 * read the outcome via GetSuccess and GetMessage. It also holds a TempUser between screens.
 */
using Essentials;
using UnityEngine;

public class TournamentScript : Essetials {
    /// <summary>
    /// Set on each enable; stays null until this component is first enabled.
    /// </summary>
    public static TournamentScript tournament;

    public GameObject Tournament_Main;
    public GameObject Tournament_Entry;
    public GameObject Tournament_SignUp;
    public GameObject Tournament_ForgotPassword;
    public GameObject Tournament_UserName;
    public GameObject Tournament_Login;
    public GameObject Tournament_PreviousWinner;
    public GameObject Tournament_WeeklyPrizes;
    public GameObject Tournament_Profile;
    public GameObject Tournament_FAQ;

    public Tournament.TournamentAPI tournamentAPI;
    public ScreenStack screenStack;

    public TempUser tempUser;

    private void Start() {
    }

    private void OnEnable() {
        tournament = this;

        // Recreated on every enable, so earlier handlers and screen history are dropped.
        tournamentAPI = new Tournament.TournamentAPI();
        screenStack = new ScreenStack();
        Controller_.AppController.HideLoader();
        // Panels are switched off first so that SwitchScreen leaves just one of them showing.
        Tournament_Main.SetActive(false);
        Tournament_Entry.SetActive(false);
        Tournament_SignUp.SetActive(false);
        Tournament_ForgotPassword.SetActive(false);
        Tournament_UserName.SetActive(false);
        Tournament_Login.SetActive(false);
        Tournament_PreviousWinner.SetActive(false);
        Tournament_WeeklyPrizes.SetActive(false);
        Tournament_Profile.SetActive(false);

        if (Controller_.AppController.CurrentUserExists() == true) {
            Controller_.AppController.LoadCurrentUser();
            SwitchScreen(Tournament_Main);
        } else {
            SwitchScreen(Tournament_Entry);
        }
    }

    private void LogOutRequestStart() {
    }

    private void LogOutRequestFinish() {
        Controller_.AppController.MainMenu();
    }

    private void Update() {
        // Escape, which Unity also raises for Android's back button, runs the same close logic as
        // the close button.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            CloseSreenTournament();
        }
    }

    public void CloseScreen() {
        screenStack.Back();
    }

    public void CloseSreenTournament() {
        // From Main or Entry it goes straight to the main menu; from any other screen it steps
        // back once. If the stack is then empty, it goes to the main menu as well.
        if (screenStack.CurrentScreen.Equals(Tournament_Main) || screenStack.CurrentScreen.Equals(Tournament_Entry)) {
            Controller_.AppController.MainMenu();
        } else {
            CloseScreen();
        }

        if (screenStack.GetStackCount() <= 0) {
            Controller_.AppController.MainMenu();
        }
    }

    public void CloseScreenSignUpLogIn() {
        Controller_.AppController.MainMenu();
    }

    public void Login(string emailid, string password) {
        Debug.Log("LOGIN");
        StartCoroutine(tournamentAPI.Login(emailid, password));
    }

    public void LogOut() {
        // Clears the saved email and registers this script's handlers, so finishing the logout
        // returns to the main menu.
        PlayerPrefs.DeleteKey("EmailId");
        tournamentAPI.RequestStart(LogOutRequestStart);
        tournamentAPI.RequestComplete(LogOutRequestFinish);
        tournamentAPI.LogOut();
    }

    public void SignUp(string username, string emailid, string password, string photo) {
        // The email is lowercased here, and again inside SignUpAPI; the name argument is passed as
        // null.
        StartCoroutine(tournamentAPI.SignUpAPI(username, emailid.ToLower(), password, null, photo));
    }

    public void leaderBoard(int limit, int skip, System.Collections.Generic.List<User> users) {
        StartCoroutine(tournamentAPI.leaderBoardAPI(limit, skip, users));
    }

    public void UpdateUser(string userId, int weeklyHighScore, int gameTime) {
        // The integer game time widens to the float that UpdateUserAPI takes.
        StartCoroutine(tournamentAPI.UpdateUserAPI(userId, weeklyHighScore, gameTime));
    }

    public void ForgotPassword(string emailid) {
        StartCoroutine(tournamentAPI.ForgotPasswordAPI(emailid));
    }

    public void EmailidExists(string email) {
        StartCoroutine(tournamentAPI.EmailidExistsAPI(email));
    }

    public void UsernameExists(string username) {
        StartCoroutine(tournamentAPI.UserNameExistsAPI(username));
    }

    public void UserDetails(string emailid) {
        StartCoroutine(tournamentAPI.UserDetailsAPI(emailid));
    }

    public void PrizeImageMain() {
        StartCoroutine(tournamentAPI.GetPrizesImageMainAPI());
    }
    
    public void PrizeImage() {
        StartCoroutine(tournamentAPI.GetPrizesImageAPI());
    }
    public void WinnersImage() {
        StartCoroutine(tournamentAPI.GetWinnersImagesAPI());
    }

    public void Timer() {
        StartCoroutine(tournamentAPI.TournamentTimerAPI());
    }

    public void GetAppVersion() {
        StartCoroutine(tournamentAPI.GetAppVersionAPI());
    }

    public void SwitchScreen(GameObject screen) {
        screenStack.SwitchScreen(screen);
    }

    public void ClearScreenStack() {
        screenStack.ClearScreenStack();
    }

    public string GetSuccess() {
        return tournamentAPI.success;
    }

    public string GetMessage() {
        return tournamentAPI.message;
    }

    public void CreateTempUser() {
        tempUser = new TempUser();
    }

    public void DeleteTempUser() {
        if (tempUser != null) {
            tempUser = null;
        }
    }

    /// <summary>
    /// Returns the held TempUser, or null after DeleteTempUser or before CreateTempUser.
    /// </summary>
    public TempUser GetTempUser() {
        if (tempUser != null) {
            return tempUser;
        }

        return null;
    }
}

public class TempUser {
    public string username;
    public string emailid;
    public string password;
}
