using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example's scene afresh, with its own PlayerPrefs file.</summary>
public class SceneTest : IDisposable {

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before each one. A new file name
	/// keeps saved lives and users from reaching the next test, and the statics are reset in case a
	/// test changed them.
	/// </summary>
	public SceneTest() {
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Advertisement.ready = true;
		Scene.Build();
		Host.Do("wait 0");
	}

	/// <summary>
	/// File.Delete does not throw for a file that was never written, so tests that saved nothing
	/// still pass.
	/// </summary>
	public void Dispose() {
		File.Delete(PlayerPrefs.path);
	}

	protected static Controller_ App { get { return Controller_.AppController; } }

	/// <summary>The object at a path of names, such as "HUD/Score".</summary>
	protected static GameObject At(string path) {
		string[] names = path.Split('/');
		GameObject o = Host.Find(names[0]);
		foreach (string name in names.Skip(1)) o = o.transform.Cast<Transform>().First(t => t.gameObject.name == name).gameObject;
		return o;
	}

	protected static string TextAt(string path) { return At(path).GetComponent<Text>().text; }
	/// <summary>
	/// Because this uses activeInHierarchy, "Game/Map1" counts as shown only while both Game and
	/// Map1 are active.
	/// </summary>
	protected static bool Shown(string path) { return At(path).activeInHierarchy; }

	/// <summary>
	/// The wait is needed because Play first shows the loader and only then the game.
	/// </summary>
	protected static void StartGame() {
		Host.Do("MainMenu Play");
		Host.Do("wait 1");
	}

	/// <summary>
	/// Each call is one hit, and the loop ends once game over hides the HUD, which is five hits
	/// into a full round.
	/// </summary>
	protected static void LoseAllHearts() {
		while (Shown("HUD")) Host.Do("HUD UpdateHearts");
	}
}

public class GameTests : SceneTest {

	[Fact]
	public void SelectorSwapsTextsArrowsAndGameType() {
		Host.Do("MainMenu Selector");
		Assert.Equal(Color.white, App.mainMenu.GetComponent<MainMenu>().singlePlayer_text.color);
		Assert.Equal(Color.yellow, App.mainMenu.GetComponent<MainMenu>().tournament_text.color);
		Assert.True(Shown("Tnmt_Arrow") && !Shown("SP_Arrow"));
		Assert.Equal(Controller_.GameType.Tournament, App.gameType);
		Host.Do("MainMenu Selector");
		Assert.Equal(Controller_.GameType.SinglePlayer, App.gameType);
		Assert.True(Shown("SP_Arrow") && !Shown("Tnmt_Arrow"));
	}

	[Fact]
	public void PlayShowsTheLoaderThenTheGame() {
		Host.Do("MainMenu Play");
		Assert.True(Shown("Loader") && !Shown("Game"));
		Host.Do("wait 1");
		Assert.True(Shown("Game/Map1") && Shown("HUD") && !Shown("Loader") && !Shown("MainMenu"));
		Assert.Equal("5", TextAt("LifesLeft"));
		Assert.Equal("0", TextAt("HUD/Score"));
	}

	[Fact]
	public void PlayInTournamentModeOpensTheTournament() {
		Host.Do("MainMenu Selector");
		StartGame();
		Assert.True(Shown("Tournament/Tournament_Entry") && !Shown("Game"));
		Host.Do("Controller Play");
		Assert.True(Shown("Game") && Shown("HUD") && !Shown("Tournament"));
	}

	[Fact]
	public void EscapeOnTheMainMenuAsksThenQuits() {
		Host.Do("key Escape");
		Assert.True(Shown("PopUp"));
		Host.Do("PopUp Yes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void EachRoundTakesTheNextMapAndResetsTheSpawnRate() {
		StartGame();
		Assert.Equal(new Vector3(1, 1, 0), At("Player").transform.position);
		App.LevelUp();
		Assert.True(App.rateOfZombie > App.initialRateOfZombie);
		for (int round = 2; round <= 10; round++) {
			LoseAllHearts();
			Host.Do("GameOver Replay");
			int map = round > 9 ? 1 : round;
			Assert.True(Shown("Game/Map" + map));
			Assert.Equal(1, Enumerable.Range(1, 9).Count(i => Shown("Game/Map" + i)));
			Assert.Equal(new Vector3(map, 1, 0), At("Player").transform.position);
		}
		Assert.Equal(App.initialRateOfZombie, App.rateOfZombie);
	}

	[Fact]
	public void ATournamentRoundThatLosesTheConnectionLeadsToTheMainMenu() {
		Host.Do("MainMenu Selector");
		StartGame();
		Host.Do("Controller Play");
		Host.Do("wait 4");
		Assert.False(Shown("PopUp_3"));
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Do("wait 3");
		Assert.Equal("Internet Not Connected/Rechable", TextAt("PopUp_3/Message"));
		Host.Do("PopUp_3 Yes");
		Assert.True(Shown("MainMenu") && !Shown("Game"));
	}

	[Fact]
	public void ScoreGrowsByTheZombiesPointsAndShowsTheNumber() {
		StartGame();
		Host.Do("HUD UpdateScore runner");
		Host.Do("HUD UpdateScore walker");
		Assert.Equal("15", TextAt("HUD/Score"));
		Host.Do("Game ShowNumber 5 3,2 1");
		Assert.Equal(new Vector3(2, 2, 0), Host.Find("+(Clone)").transform.position);
		Assert.Equal(new Vector3(3, 2, 0), Host.Find("5(Clone)").transform.position);
		Assert.False(Application.quitRequested);
	}

	[Fact]
	public void EveryHundredPointsLevelsUp() {
		StartGame();
		for (int i = 0; i < 4; i++) Host.Do("HUD UpdateScore giant");
		Assert.Equal(App.initialRateOfZombie, App.rateOfZombie);
		Host.Do("HUD UpdateScore giant");
		Assert.Equal(2 * App.initialRateOfZombie, App.rateOfZombie);
		for (int i = 0; i < 5; i++) Host.Do("HUD UpdateScore giant");
		Assert.Equal(3 * App.initialRateOfZombie, App.rateOfZombie);
		LoseAllHearts();
		Host.Do("GameOver ShowAd");
		Host.Do("HUD UpdateScore giant");
		Assert.Equal(3 * App.initialRateOfZombie, App.rateOfZombie);
	}

	[Fact]
	public void AJumpOfThirtyPointsInOneFrameQuits() {
		StartGame();
		App.incrementScore("giant");
		App.incrementScore("runner");
		Host.Do("wait 0");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void HitsBreakHeartsUntilGameOver() {
		StartGame();
		Host.Do("HUD UpdateHearts");
		Host.Do("HUD UpdateHearts");
		Assert.Equal("3", TextAt("LifesLeft"));
		Assert.Equal("indicator-0", At("Indicator").GetComponent<Image>().sprite.name);
		Host.Do("HUD UpdateHearts");
		Assert.Equal("indicator-1", At("Indicator").GetComponent<Image>().sprite.name);
		Host.Do("HUD UpdateHearts");
		Host.Do("HUD UpdateHearts");
		Assert.True(Shown("GameOver") && Shown("Game") && !Shown("HUD"));
	}

	[Fact]
	public void TheMeterRunsDownThenHides() {
		StartGame();
		Host.Do("Meter Play 2 star");
		Assert.True(Shown("MeterBar"));
		Assert.Equal("star", At("PowerUpIcon").GetComponent<Image>().sprite.name);
		Host.Do("wait 6");
		float fill = At("Fill").GetComponent<Image>().fillAmount;
		Assert.InRange(fill, 0.4f, 0.6f);
		Host.Do("wait 6.5");
		Assert.False(Shown("MeterBar"));
	}

	[Fact]
	public void HoldingDownTurnsTheBowUntilReleased() {
		StartGame();
		Host.Do("press Down");
		Host.Do("wait 1");
		Quaternion held = At("Bow").transform.rotation;
		Assert.NotEqual(Quaternion.identity, held);
		Host.Do("release Down");
		Quaternion released = At("Bow").transform.rotation;
		Host.Do("wait 1");
		Assert.Equal(released, At("Bow").transform.rotation);
	}

	[Fact]
	public void BackButtonOrEscapeLeavesTheGame() {
		StartGame();
		Host.Do("HUD BackButton");
		Host.Do("PopUp Yes");
		Assert.True(Shown("MainMenu") && !Shown("Game") && !Shown("HUD"));
		Assert.False(Application.quitRequested);
		StartGame();
		Host.Do("key Escape");
		Host.Do("PopUp Yes");
		Assert.True(Shown("MainMenu") && !Shown("Game"));
	}

	[Fact]
	public void GameOverShowsScoreAndTheSaveButtons() {
		StartGame();
		Host.Do("HUD UpdateScore giant");
		LoseAllHearts();
		Assert.Equal("Score : 20", TextAt("GameOver/Score"));
		Assert.Equal("Save Me", TextAt("SaveMeForFree/Label"));
		Assert.True(Shown("SaveMeForFree"));
	}

	[Fact]
	public void SaveLabelCountsTheStoredLivesUpToThree() {
		StartGame();
		LoseAllHearts();
		App.extraLifes.IncreaseLifes(2);
		Host.Do("wait 0");
		Assert.Equal("Get 2 Live(s)", TextAt("SaveMeForFree/Label"));
		App.extraLifes.IncreaseLifes(3);
		Host.Do("wait 0");
		Assert.Equal("Get 3 Lives", TextAt("SaveMeForFree/Label"));
	}

	[Fact]
	public void FreeSaveIsOfferedOnlyWithAReadyAdAndNoSaveUsed() {
		StartGame();
		Advertisement.ready = false;
		LoseAllHearts();
		Assert.False(Shown("SaveMeForFree"));
		Advertisement.ready = true;
		Host.Do("GameOver ShowAd");
		LoseAllHearts();
		Assert.False(Shown("SaveMeForFree"));
	}

	[Fact]
	public void SaveMeWithStoredLivesGoesOnWithTheSameRound() {
		StartGame();
		App.extraLifes.IncreaseLifes(5);
		Host.Do("HUD UpdateScore runner");
		LoseAllHearts();
		Host.Do("GameOver SaveMe");
		Assert.True(Shown("HUD") && Shown("Game/Map1") && !Shown("GameOver"));
		Assert.Equal("10", TextAt("HUD/Score"));
		Assert.Equal("3", TextAt("LifesLeft"));
		Assert.Equal(2, App.extraLifes.GetTotalLifes().GetValue());
	}

	[Fact]
	public void SaveMeWithTwoStoredLivesGivesTwoHearts() {
		StartGame();
		App.extraLifes.IncreaseLifes(2);
		LoseAllHearts();
		Host.Do("GameOver SaveMe");
		Assert.Equal("2", TextAt("LifesLeft"));
		Assert.Equal(0, App.extraLifes.GetTotalLifes().GetValue());
	}

	[Fact]
	public void SaveMeWithoutStoredLivesOpensTheStore() {
		StartGame();
		LoseAllHearts();
		Host.Do("GameOver SaveMe");
		Assert.True(Shown("Store") && Shown("GameOver"));
	}

	[Fact]
	public void AFreeSaveAfterAnAdGoesOnWithTheSameRound() {
		StartGame();
		Host.Do("HUD UpdateScore walker");
		LoseAllHearts();
		Host.Do("GameOver ShowAd");
		Assert.True(Shown("HUD") && Shown("Game/Map1"));
		Assert.Equal("5", TextAt("HUD/Score"));
		Assert.Equal("1", TextAt("LifesLeft"));
	}

	[Fact]
	public void ReplayMainMenuAndWinPrizes() {
		StartGame();
		LoseAllHearts();
		Host.Do("GameOver Replay");
		Assert.True(Shown("Game/Map2") && Shown("HUD") && !Shown("GameOver"));
		Assert.Equal("5", TextAt("LifesLeft"));
		LoseAllHearts();
		Host.Do("GameOver MainMenu");
		Assert.True(Shown("MainMenu") && !Shown("Game") && !Shown("GameOver"));
		StartGame();
		LoseAllHearts();
		Host.Do("GameOver WinPrizes");
		Assert.True(Shown("Tournament") && !Shown("Game") && !Shown("GameOver"));
	}

	[Fact]
	public void ExtraLivesSurviveARestartEncryptedUnderHashedKeys() {
		App.extraLifes.IncreaseLifes(3);
		Scene.Build();
		Assert.Equal(3, App.extraLifes.GetTotalLifes().GetValue());
		Assert.Equal(3, App.extraLifes.GetLifesLeft().GetValue());
		string prefs = File.ReadAllText(PlayerPrefs.path);
		Assert.DoesNotContain("x452s", prefs);
		Assert.DoesNotContain("\"3\"", prefs);
		Assert.True(SecurePlayerPrefs.HasKey("x452s"));
	}

	[Fact]
	public void TheWalkerFollowsTheSplineInEachMode() {
		StartGame();
		SplineWalker walker = At("Walker").GetComponent<SplineWalker>();
		BezierSpline spline = walker.spline;
		Assert.Equal(new Vector3(0, 0, 0), spline.GetPoint(0));
		Assert.Equal(new Vector3(2, 0, 1.5f), spline.GetPoint(0.5f));
		Assert.Equal(new Vector3(4, 0, 0), spline.GetPoint(1));
		Assert.Equal(new Vector3(1, 0, 0), spline.GetDirection(0.5f));
		walker.mode = SplineWalkerMode.Loop;
		Host.Do("wait 4");
		Assert.InRange(walker.transform.localPosition.x, 0.1f, 1.5f);
		walker.mode = SplineWalkerMode.Once;
		Host.Do("wait 4");
		Assert.Equal(new Vector3(4, 0, 0), walker.transform.localPosition);
		walker.mode = SplineWalkerMode.PingPong;
		Host.Do("wait 1");
		Assert.InRange(walker.transform.localPosition.x, 2.5f, 3.9f);
		walker.lookForward = false;
		walker.transform.rotation = Quaternion.identity;
		Host.Do("wait 0");
		Assert.Equal(Quaternion.identity, walker.transform.rotation);
	}

	[Fact]
	public void TheDecoratorLaysItsItemsAlongTheSpline() {
		StartGame();
		Transform[] items = At("Decorator").transform.Cast<Transform>().ToArray();
		Assert.Equal(new[] { "Tree(Clone)", "Rock(Clone)", "Tree(Clone)", "Rock(Clone)" }, items.Select(t => t.gameObject.name));
		Assert.Equal(new Vector3(0, 0, 0), items[0].position);
		Assert.Equal(new Vector3(4, 0, 0), items[3].position);
	}

	[Fact]
	public void MenuShowsItsGameTestLogsAndMapPlacesThePlayer() {
		Host.Do("Menu Play");
		Assert.True(Shown("Game") && Shown("Game/Map1"));
		Assert.Equal(new Vector3(1, 1, 0), At("Player").transform.position);

		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		new GameObject("Test").AddComponent<Test>();
		Host.Do("wait 0");
		Console.SetOut(console);
		string[] lines = log.ToString().Split('\n').Select(l => l.Trim()).Where(l => l == "START" || l == "UPDATE").ToArray();
		Assert.Equal("START", lines[0]);
		Assert.Equal(1, lines.Count(l => l == "START"));
		Assert.Equal(2, lines.Count(l => l == "UPDATE"));
	}
}
