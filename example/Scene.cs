// The scene that Unity's editor would hold, built from the game's own classes, with blank
// placeholder sprites for the art.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

	/// <summary>Unloads what was there and builds the scene; the host's first frame opens the main menu.</summary>
	public static void Build() {
		Engine.Reset();
		GameObject scene = new GameObject("Scene");
		scene.SetActive(false);
		GameObject prefabs = Make("Prefabs", scene, false);

		Controller_ c = Make<Controller_>("Controller", scene);
		c.zombieTypes = new[] { "walker", "runner", "giant" };
		c.zombiePoints = new[] { 5, 10, 20 };
		c.DefaultProfilePic = Blank("default-profile");

		MainMenu menu = Make<MainMenu>("MainMenu", scene, false);
		c.mainMenu = menu.gameObject;
		menu.selector_button = Make("Selector", menu.gameObject);
		menu.singlePlayer_text = Label("SinglePlayer_Text", menu.gameObject, "Single Player");
		menu.singlePlayer_text.color = Color.yellow;
		menu.tournament_text = Label("Tournament_Text", menu.gameObject, "Tournament");
		menu.tournament_text.color = Color.white;
		menu.SP_Arrow = Make<Image>("SP_Arrow", menu.gameObject);
		menu.Tnmt_Arrow = Make<Image>("Tnmt_Arrow", menu.gameObject, false);

		Game game = Make<Game>("Game", scene, false);
		c.game = game.gameObject;
		GameObject player = Make("Player", game.gameObject);
		game.maps = new List<GameObject>();
		for (int i = 1; i <= 9; i++) {
			Map map = Make<Map>("Map" + i, game.gameObject, false);
			map.player = player;
			map.playerPosition = Make("PlayerPosition", map.gameObject).transform;
			map.playerPosition.localPosition = new Vector3(i, 1, 0);
			game.maps.Add(map.gameObject);
		}
		BezierSpline spline = Make<BezierSpline>("Spline", game.maps[0]);
		spline.points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 2), new Vector3(3, 0, 2), new Vector3(4, 0, 0) };
		SplineWalker walker = Make<SplineWalker>("Walker", game.maps[0]);
		walker.spline = spline;
		walker.duration = 4;
		walker.mode = SplineWalkerMode.PingPong;
		walker.lookForward = true;
		SplineDecorator decorator = Make<SplineDecorator>("Decorator", game.maps[0]);
		decorator.spline = spline;
		decorator.frequency = 2;
		decorator.items = new[] { Make("Tree", prefabs).transform, Make("Rock", prefabs).transform };
		game.addition = Make("+", prefabs);
		game.numbers = Enumerable.Range(0, 10).Select(i => Make(i.ToString(), prefabs)).ToArray();
		weapon bow = Make<weapon>("Bow", game.gameObject);
		Make<Down>("Down", game.gameObject).BowAndArrowSystem = bow;
		Make<Menu>("Menu", scene).game = game.gameObject;

		HUD hud = Make<HUD>("HUD", scene, false);
		c.hud = hud.gameObject;
		hud.score_text = Label("Score", hud.gameObject, "0");
		hud.heats = Make<Hearts>("Hearts", hud.gameObject);
		hud.heats.lifesLeft = Label("LifesLeft", hud.heats.gameObject, "");
		hud.meter = Make<Meter>("Meter", hud.gameObject);
		hud.meter.meter_ = Make("MeterBar", hud.meter.gameObject);
		hud.meter.powerUpIcon = Make<Image>("PowerUpIcon", hud.meter.meter_);
		hud.meter.Fill = Make<Image>("Fill", hud.meter.meter_);
		hud.indicator = Make<Indicator>("Indicator", hud.gameObject);
		hud.indicator.images = new[] { Blank("indicator-0"), Blank("indicator-1") };
		hud.indicator.image = hud.indicator.gameObject.AddComponent<Image>();
		hud.indicator.image.sprite = hud.indicator.images[0];

		GameOver over = Make<GameOver>("GameOver", scene, false);
		c.gameOver = over.gameObject;
		over.score_text = Label("Score", over.gameObject, "");
		over.saveMeForFreeButton = Make("SaveMeForFree", over.gameObject);
		Label("Label", over.saveMeForFreeButton, "Save Me For Free");

		TournamentScript t = Make<TournamentScript>("Tournament", scene, false);
		c.tournament = t.gameObject;
		t.Tournament_Main = Make("Tournament_Main", t.gameObject);
		t.Tournament_Entry = Make<Tournament_Entry>("Tournament_Entry", t.gameObject).gameObject;
		t.Tournament_SignUp = Make("Tournament_SignUp", t.gameObject);
		Tournament_ForgotPassword forgot = Make<Tournament_ForgotPassword>("Tournament_ForgotPassword", t.gameObject);
		forgot.emailID = Make<InputField>("Email", forgot.gameObject);
		t.Tournament_ForgotPassword = forgot.gameObject;
		t.Tournament_UserName = Make("Tournament_UserName", t.gameObject);
		Tournament_LogIn login = Make<Tournament_LogIn>("Tournament_Login", t.gameObject);
		login.emailID = Make<InputField>("Email", login.gameObject);
		login.password = Make<InputField>("Password", login.gameObject);
		t.Tournament_Login = login.gameObject;
		t.Tournament_PreviousWinner = Make("Tournament_PreviousWinner", t.gameObject);
		t.Tournament_WeeklyPrizes = Make("Tournament_WeeklyPrizes", t.gameObject);
		t.Tournament_Profile = Make("Tournament_Profile", t.gameObject);
		t.Tournament_FAQ = Make("Tournament_FAQ", t.gameObject, false);

		LeaderBoard board = Make<LeaderBoard>("LeaderBoard", t.Tournament_Main);
		board.gameObject.AddComponent<ScrollRect>().verticalScrollbar = Make<Scrollbar>("Scrollbar", board.gameObject);
		board.ListParent = Make("List", board.gameObject);
		Element row = Make<Element>("Row", prefabs);
		row.Rank = Label("Rank", row.gameObject, "");
		row.Username = Label("Username", row.gameObject, "");
		row.Score = Label("Score", row.gameObject, "");
		row.photo = Make<Image>("Photo", row.gameObject);
		row.badge = Make<Image>("Badge", row.gameObject);
		row.badge1 = Blank("badge-1");
		row.badge2 = Blank("badge-2");
		board.Element = row.gameObject;

		c.store = Make("Store", scene, false);
		Label("Title", c.store, "Store");
		c.loader = Make("Loader", scene, false);
		Label("Text", c.loader, "Loading...");
		c.toast = Make("Toast", scene, false);
		c.toastText = Label("Text", c.toast, "");
		c.PopUp = Popup("PopUp", scene, "Are you sure?");
		c.messagePopUp = Popup("MessagePopUp", scene, "");
		c.PopUp_3 = Popup("PopUp_3", scene, "");
		hud.popUp = c.PopUp.GetComponent<PopUp>();

		scene.SetActive(true);
	}

	public static Sprite Blank(string name) {
		return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
	}

	static GameObject Make(string name, GameObject parent, bool active = true) {
		GameObject o = new GameObject(name);
		o.SetActive(active);
		o.transform.SetParent(parent.transform);
		return o;
	}

	static T Make<T>(string name, GameObject parent, bool active = true) where T : Component {
		return Make(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, GameObject parent, string text) {
		Text label = Make<Text>(name, parent);
		label.text = text;
		return label;
	}

	static GameObject Popup(string name, GameObject parent, string message) {
		PopUp popUp = Make<PopUp>(name, parent, false);
		popUp.message = Label("Message", popUp.gameObject, message);
		return popUp.gameObject;
	}
}
