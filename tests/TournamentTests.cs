/*
 * Tests of the tournament screens and the server calls behind them. The constructor points the
 * game at a TournamentServer through TOURNAMENT_SERVER, clears FB_EMAIL, selects tournament mode
 * and starts, so every test begins on the entry screen. Helpers sign users up (optionally posting
 * a weekly score), fill in and send the login form, and read the message popup. Tests then check
 * the screens shown, what GetSuccess and GetMessage return, and the leaderboard rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test has its own tournament server stand-in on a free loopback port.</summary>
public class TournamentTests : SceneTest {

	/// <summary>
	/// The base address of this test's server, also used to build image URLs.
	/// </summary>
	readonly string site;

	/// <summary>
	/// Port 0 lets the system pick a free port, which is read and then released so the server can
	/// bind it. The variables are set before StartGame, and this runs after the base constructor
	/// has built the scene.
	/// </summary>
	public TournamentTests() {
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		new TournamentServer(port);
		site = "http://127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("TOURNAMENT_SERVER", site);
		Environment.SetEnvironmentVariable("FB_EMAIL", null);
		Host.Do("MainMenu Selector");
		StartGame();
	}

	static TournamentScript Tournament { get { return TournamentScript.tournament; } }

	/// <summary>
	/// Asserts that the server answered "true". A weekly score is posted as that user with a game
	/// time of 60. Since LogOut opens the main menu, Play and a wait bring the tournament back for
	/// the next step.
	/// </summary>
	static void SignUp(string username, string email, int weeklyHighScore = 0) {
		Host.Do("Tournament SignUp " + username + " " + email + " secret photo");
		Assert.Equal("true", Tournament.GetSuccess());
		if (weeklyHighScore > 0) {
			Host.Do("Tournament UserDetails " + email);
			Host.Do("Tournament UpdateUser " + App.currentUser.UserId + " " + weeklyHighScore + " 60");
			Host.Do("Tournament LogOut");
			Host.Do("MainMenu Play");
			Host.Do("wait 1");
		}
	}

	/// <summary>
	/// Opens the login screen from the entry screen, fills in both fields and submits.
	/// </summary>
	static void LogIn(string email, string password) {
		Host.Do("Tournament_Entry Login");
		Host.Do("set Email " + email);
		Host.Do("set Password " + password);
		Host.Do("Tournament_Login Submit");
	}

	static string PopUpMessage() {
		Assert.True(Shown("MessagePopUp"));
		return TextAt("MessagePopUp/Message");
	}

	[Fact]
	public void ScreensStackAndEscapeGoesBack() {
		Assert.True(Shown("Tournament_Entry"));
		Host.Do("Tournament_Entry Login");
		Host.Do("Tournament_Login Forgot");
		Assert.True(Shown("Tournament_ForgotPassword") && !Shown("Tournament_Login") && !Shown("Tournament_Entry"));
		Host.Do("key Escape");
		Assert.True(Shown("Tournament_Login") && !Shown("Tournament_ForgotPassword"));
		Host.Do("key Escape");
		Assert.True(Shown("Tournament_Entry"));
		Host.Do("key Escape");
		Assert.True(Shown("MainMenu") && !Shown("Tournament"));
		StartGame();
		Host.Do("Tournament ClearScreenStack");
		Host.Do("Tournament_Entry Login");
		Assert.True(Shown("Tournament_Login") && !Shown("Tournament_Entry"));
		Host.Do("Tournament CloseScreen");
		Host.Do("Tournament CloseScreen");
		Host.Do("key Escape");
		Assert.True(Shown("MainMenu") && !Shown("Tournament"));
	}

	[Fact]
	public void ASavedUserOpensMain() {
		SignUp("ann", "ann@example.com");
		Host.Do("Tournament UserDetails ann@example.com");
		Host.Do("key Escape");
		StartGame();
		Assert.True(Shown("Tournament_Main") && !Shown("Tournament_Entry"));
		Assert.Equal("ann", App.currentUser.Username);
		Host.Do("key Escape");
		Assert.True(Shown("MainMenu"));
	}

	[Fact]
	public void LogInChecksTheFormThenAsksTheServer() {
		SignUp("bob", "bob@example.com");
		LogIn("bob@example", "secret");
		Assert.Equal("Please Enter Valid EmailId", PopUpMessage());
		LogIn("bob@example.com", "");
		Assert.Equal("Please Enter Password", PopUpMessage());
		LogIn("bob@example.com", "wrong");
		Assert.Equal("Invalid emailid or password", PopUpMessage());
		Assert.Null(Tournament.GetTempUser());
		Host.Do("MessagePopUp No");
		LogIn("bob@example.com", "secret");
		Assert.True(Shown("Tournament_Main") && !Shown("MessagePopUp"));
		Assert.Equal("bob@example.com", Tournament.GetTempUser().emailid);
		Host.Do("key Escape");
		Environment.SetEnvironmentVariable("TOURNAMENT_SERVER", "http://127.0.0.1:1");
		StartGame();
		LogIn("bob@example.com", "secret");
		Assert.NotEmpty(PopUpMessage());
		Assert.False(Shown("Tournament_Main"));
	}

	[Fact]
	public void ForgotPasswordShowsTheServersMessage() {
		SignUp("cat", "cat@example.com");
		Host.Do("Tournament_Entry Login");
		Host.Do("Tournament_Login Forgot");
		Host.Do("Tournament_ForgotPassword Submit");
		Assert.Equal("Enter emailid", PopUpMessage());
		Host.Do("set Email cat@example.com");
		Host.Do("Tournament_ForgotPassword Submit");
		Assert.Equal("Password reset mail sent to cat@example.com", PopUpMessage());
		Host.Do("set Email nobody@example.com");
		Host.Do("Tournament_ForgotPassword Submit");
		Assert.Equal("Emailid is not registered", PopUpMessage());
	}

	[Fact]
	public void FacebookLogInLocksTheEmail() {
		Host.Do("Tournament_Entry LoginFB");
		Assert.Equal("Facebook Login Cancelled", PopUpMessage());
		Environment.SetEnvironmentVariable("FB_EMAIL", "dan@example.com");
		Host.Do("Tournament_Entry LoginFB");
		InputField email = At("Tournament_Login/Email").GetComponent<InputField>();
		Assert.True(Shown("Tournament_Login"));
		Assert.Equal("dan@example.com", email.text);
		Assert.False(email.interactable);
		Host.Do("Tournament_Login Forgot");
		Assert.Equal("dan@example.com", At("Tournament_ForgotPassword/Email").GetComponent<InputField>().text);
		Assert.False(At("Tournament_ForgotPassword/Email").GetComponent<InputField>().interactable);
	}

	[Fact]
	public void SignUpMakesTheAccountOrSaysWhyNot() {
		Host.Do("Tournament SignUp eve Eve@Example.com secret photo");
		Assert.Equal("User created", Tournament.GetMessage());
		Host.Do("Tournament SignUp eve2 eve@example.com secret photo");
		Assert.Equal("false", Tournament.GetSuccess());
		Assert.Equal("Emailid already exists", Tournament.GetMessage());
		Host.Do("Tournament SignUp eve other@example.com secret photo");
		Assert.Equal("Username already exists", Tournament.GetMessage());
	}

	[Fact]
	public void LeaderBoardShowsTenRowsThenTheNextOnScrolling() {
		for (int i = 1; i <= 12; i++) SignUp("p" + i, "p" + i + "@example.com", 100 * i);
		Environment.SetEnvironmentVariable("FB_EMAIL", "pic@example.com");
		Host.Do("Tournament_Entry LoginFB");
		Host.Do("Tournament SignUp pic pic@example.com secret " + site + "/image/blank.png");
		Host.Do("key Escape");
		LogIn("p1@example.com", "secret");
		Host.Do("LeaderBoard InitLeaderBoard");
		Element[] rows = Rows();
		Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), rows.Select(row => row.Rank.text));
		Assert.Equal(new[] { "p12", "p11", "p10" }, rows.Take(3).Select(row => row.Username.text));
		Assert.Equal("Score : 1200", rows[0].Score.text);
		Assert.Equal("badge-1", rows[9].badge.sprite.name);
		Assert.Equal(App.DefaultProfilePic, rows[0].photo.sprite);
		Host.Do("set Scrollbar 0");
		Assert.Equal(13, Rows().Length);
		Element last = Rows()[12];
		Assert.Equal("pic", last.Username.text);
		Assert.Equal("badge-2", last.badge.sprite.name);
		Assert.Equal(1, last.photo.sprite.texture.width);
		Assert.NotEqual(App.DefaultProfilePic, last.photo.sprite);
	}

	/// <summary>
	/// Returns the rows in the order they sit under List.
	/// </summary>
	static Element[] Rows() {
		return At("List").transform.Cast<Transform>().Select(row => row.GetComponent<Element>()).ToArray();
	}

	[Fact]
	public void AccountChecksAndDetails() {
		SignUp("fay", "fay@example.com");
		Host.Do("Tournament EmailidExists fay@example.com");
		Assert.Equal("true", Tournament.GetSuccess());
		Host.Do("Tournament UsernameExists fay");
		Assert.Equal("true", Tournament.GetSuccess());
		Host.Do("Tournament UsernameExists gus");
		Assert.Equal("false", Tournament.GetSuccess());
		Host.Do("Tournament UserDetails nobody@example.com");
		Assert.Equal("false", Tournament.GetSuccess());
		Assert.False(App.CurrentUserExists());
		Host.Do("Tournament UserDetails fay@example.com");
		Assert.Equal("fay", App.currentUser.Username);
		Assert.Equal("fay@example.com", PlayerPrefs.GetString("EmailId"));
	}

	[Fact]
	public void APostedScoreIsKeptAndSeenOnTheLeaderBoard() {
		SignUp("gil", "gil@example.com", 300);
		SignUp("hal", "hal@example.com", 200);
		Host.Do("Tournament UserDetails hal@example.com");
		Host.Do("Tournament UpdateUser " + App.currentUser.UserId + " 500 90");
		Host.Do("Tournament UpdateUser " + App.currentUser.UserId + " 100 95");
		Host.Do("key Escape");
		StartGame();
		Host.Do("LeaderBoard InitLeaderBoard");
		Assert.Equal(new[] { "hal", "gil" }, Rows().Select(row => row.Username.text));
		Assert.Equal("Score : 500", Rows()[0].Score.text);
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		try {
			Tournament.StartCoroutine(Tournament.tournamentAPI.UpdateUserAPI(App.currentUser.UserId, 500, 90.5f));
			Host.Do("wait 0");
			List<User> users = new List<User>();
			Tournament.leaderBoard(10, 0, users);
			Host.Do("wait 0");
			Assert.Equal(90.5f, users.Single(user => user.Username == "hal").GameTime);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TournamentInfoComesFromTheServer() {
		Host.Do("Tournament Timer");
		Assert.Matches(@"^\d\.\d\d:\d\d:\d\d$", Tournament.GetMessage());
		Host.Do("Tournament GetAppVersion");
		Assert.Equal("1", Tournament.GetMessage());
		Host.Do("Tournament PrizeImageMain");
		Assert.Equal(site + "/image/blank.png", Tournament.GetMessage());
		Host.Do("Tournament PrizeImage");
		Assert.Equal(site + "/image/blank.png", Tournament.GetMessage());
		Host.Do("Tournament WinnersImage");
		Assert.Equal(site + "/image/blank.png", Tournament.GetMessage());
	}

	[Fact]
	public void LogOutForgetsTheUserAndOpensTheMainMenu() {
		SignUp("ivy", "ivy@example.com");
		Host.Do("Tournament UserDetails ivy@example.com");
		Assert.True(App.CurrentUserExists());
		Host.Do("Tournament LogOut");
		Assert.False(App.CurrentUserExists());
		Assert.Null(App.currentUser);
		Assert.True(Shown("MainMenu") && !Shown("Tournament"));
	}
}
