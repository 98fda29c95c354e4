using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The app controller that the scene holds once: it starts the game, switches its screens and keeps
/// the round's score, the stored lives and the signed-in tournament player.
/// </summary>
public class Controller_ : MonoBehaviour {

	public static Controller_ AppController;

	public enum GameType {
		SinglePlayer,
		Tournament
	}

	public GameType gameType = GameType.SinglePlayer;

	public GameObject mainMenu;
	public GameObject game;
	public GameObject hud;
	public GameObject gameOver;
	public GameObject tournament;
	public GameObject store;
	public GameObject loader;
	public GameObject toast;
	public Text toastText;
	public GameObject PopUp;
	public GameObject messagePopUp;
	public GameObject PopUp_3;
	public Sprite DefaultProfilePic;

	// The points each zombie type is worth, e.g. a zombie of zombieTypes[1] gives zombiePoints[1].
	public string[] zombieTypes;
	public int[] zombiePoints;

	public ExtraLives extraLifes;
	public User currentUser;

	public bool buttonPress;
	public bool saveMeForFreeEnabled = true;
	public int PowerUpzombiesShot;
	public float time;
	public float rateOfZombie;
	public float initialRateOfZombie = 1f;

	public string FBAccessToken;
	public string FBEmailId;
	public string FBProfilePicUrl;
	public Sprite FBProfilePic;

	SafeInt score;

	static readonly string[] userKeys = { "UserId", "Username", "EmailId", "PhotoURL", "WeeklyHighScore", "GameTime" };

	void Awake () {
		AppController = this;
		extraLifes = new ExtraLives ();
	}

	void Start () {
		MainMenu ();
	}

	public void ShowLoader(){
		loader.SetActive (true);
	}

	public void HideLoader(){
		loader.SetActive (false);
	}

	public void ShowPopUp(){
		PopUp.SetActive (true);
	}

	public void ShowPopUp(string message){
		messagePopUp.GetComponent<PopUp> ().SetMessage (message);
		messagePopUp.SetActive (true);
	}

	public void ShowToast(string message){
		toastText.text = message;
		toast.SetActive (true);
		StartCoroutine (HideToast ());
	}

	IEnumerator HideToast(){
		yield return new WaitForSeconds (2);
		toast.SetActive (false);
	}

	/// <summary>
	/// Closes every screen and popup, then opens the one given.
	/// </summary>
	void Open(GameObject screen){
		foreach (GameObject other in new GameObject[] { mainMenu, game, hud, gameOver, tournament, store, loader, toast, PopUp, messagePopUp, PopUp_3 }) {
			other.SetActive (false);
		}
		screen.SetActive (true);
	}

	public void MainMenu(){
		Open (mainMenu);
	}

	/// <summary>
	/// A tournament opens its screens first; Play from there, or in single player, starts a round.
	/// </summary>
	public void Play(){
		if (gameType.Equals (GameType.Tournament) && !tournament.activeSelf) {
			Open (tournament);
		} else {
			NewRound ();
		}
	}

	// The game is enabled before its HUD, so that Game.OnEnable sets saveMeForFreeEnabled before HUD and Hearts read it.
	void NewRound(){
		Open (game);
		hud.SetActive (true);
	}

	public void Replay(){
		NewRound ();
	}

	public void GameOver(){
		hud.SetActive (false);
		gameOver.SetActive (true);
	}

	public void ResumeGame(){
		gameOver.SetActive (false);
		hud.SetActive (true);
	}

	public void ShowStore(){
		store.SetActive (true);
	}

	public void MoreGames(){
		Open (tournament);
	}

	public void ShowVideoAd(){
		Advertisement.Show (new ShowOptions { resultCallback = result => {
				if (result == ShowResult.Finished) {
					extraLifes.IncreaseLifes (1);
					saveMeForFreeEnabled = false;
					ResumeGame ();
				}
			}
		});
	}

	public void LoginFB(){
		FB.LogInWithReadPermissions (new List<string> { "public_profile", "email" }, FBLoginCallback);
	}

	void FBLoginCallback(ILoginResult result){
		if (result.Cancelled) {
			ShowPopUp ("Facebook Login Cancelled");
			return;
		}
		FBAccessToken = result.AccessToken.TokenString;
		FBEmailId = result.ResultDictionary ["email"].ToString ();
		// The sign-in gives no picture, so the default one stands for it.
		FBProfilePicUrl = string.Empty;
		FBProfilePic = DefaultProfilePic;
		TournamentScript.tournament.SwitchScreen (TournamentScript.tournament.Tournament_Login);
	}

	public int GetScore(){
		return score.GetValue ();
	}

	public void ResetScore(){
		score = new SafeInt (0);
	}

	public void incrementScore(string zombieType){
		score += new SafeInt (zombiePoints [System.Array.IndexOf (zombieTypes, zombieType)]);
	}

	/// <summary>
	/// Each level the zombies come once more at the starting rate.
	/// </summary>
	public void LevelUp(){
		rateOfZombie += initialRateOfZombie;
	}

	public bool CurrentUserExists(){
		return PlayerPrefs.HasKey ("EmailId");
	}

	public void LoadCurrentUser(){
		currentUser = new User (PlayerPrefs.GetString ("UserId"), PlayerPrefs.GetString ("Username"), PlayerPrefs.GetString ("EmailId"), FBProfilePic, PlayerPrefs.GetString ("PhotoURL"), PlayerPrefs.GetInt ("WeeklyHighScore"), PlayerPrefs.GetFloat ("GameTime"));
	}

	public void CreateCurrentUser(string id, string username, string emailid, Sprite profilePic, string photoURL, int weeklyHighScore, float gameTime){
		PlayerPrefs.SetString ("UserId", id);
		PlayerPrefs.SetString ("Username", username);
		PlayerPrefs.SetString ("EmailId", emailid);
		PlayerPrefs.SetString ("PhotoURL", photoURL);
		PlayerPrefs.SetInt ("WeeklyHighScore", weeklyHighScore);
		PlayerPrefs.SetFloat ("GameTime", gameTime);
		PlayerPrefs.Save ();
		currentUser = new User (id, username, emailid, profilePic, photoURL, weeklyHighScore, gameTime);
	}

	public void DeleteCurrentUser(){
		foreach (string key in userKeys) {
			PlayerPrefs.DeleteKey (key);
		}
		PlayerPrefs.Save ();
		currentUser = null;
	}
}
