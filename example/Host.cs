// Plays Unity's part for the game: builds the scene, runs the frames and hands the game the player's
// actions, one a line from standard input, printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Host {

	const float Step = 1 / 30f;

	public static void Main() {
		Scene.Build();
		Settle();
		Console.WriteLine(Screen());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			try {
				Do(line);
			} catch (Exception e) {
				Console.WriteLine("! " + (e.InnerException ?? e).Message);
			}
			Console.WriteLine(Screen());
		}
	}

	/// <summary>One action of the player, then the frames until the requests in flight have finished.</summary>
	public static void Do(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0]) {
			case "set":
				string value = string.Join(" ", words.Skip(2));
				GameObject target = Find(words[1]);
				if (target.GetComponent<InputField>() != null) target.GetComponent<InputField>().text = value;
				else target.GetComponent<Scrollbar>().value = float.Parse(value, CultureInfo.InvariantCulture);
				break;
			case "key":
				Input.Press(Enum.Parse<KeyCode>(words[1]));
				break;
			case "press":
			case "release":
				Engine.Mouse(Find(words[1]), words[0] == "press");
				break;
			case "wait":
				for (float t = 0; t < float.Parse(words[1], CultureInfo.InvariantCulture); t += Step) Engine.Frame(Step);
				break;
			default:
				Click(Find(words[0]), words[1], words.Skip(2).ToArray());
				break;
		}
		Settle();
	}

	static void Click(GameObject target, string method, string[] words) {
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>()) {
			TournamentScript tournament = b as TournamentScript;
			if (tournament != null) {
				// as the game's code that makes these calls would, it takes the answer when the request is done
				tournament.tournamentAPI.RequestStart(() => { });
				tournament.tournamentAPI.RequestComplete(() => Console.WriteLine("answer: " + tournament.GetSuccess() + " " + tournament.GetMessage()));
			}
			MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == words.Length);
			if (m != null) {
				m.Invoke(b, m.GetParameters().Select((p, i) => Convert(words[i], p.ParameterType)).ToArray());
				return;
			}
		}
		throw new ArgumentException("no " + method + " on " + target.name);
	}

	static object Convert(string word, Type type) {
		if (type == typeof(Sprite)) return Scene.Blank(word);
		if (type == typeof(Vector2)) {
			float[] xy = word.Split(',').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray();
			return new Vector2(xy[0], xy[1]);
		}
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static void Settle() {
		for (int idle = 0; idle < 2;) {
			Engine.Frame(Step);
			if (WWW.inFlight > 0) {
				idle = 0;
				Thread.Sleep(5);
			} else {
				idle++;
			}
		}
	}

	static IEnumerable<GameObject> Tree(GameObject o) {
		return new[] { o }.Concat(o.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));
	}

	/// <summary>The object of that name, an active one first.</summary>
	public static GameObject Find(string name) {
		GameObject[] found = Engine.Roots().SelectMany(Tree).Where(o => o.name == name).ToArray();
		if (found.Length == 0) throw new ArgumentException("no object " + name);
		return found.FirstOrDefault(o => o.activeInHierarchy) ?? found[0];
	}

	/// <summary>The active objects, with the texts, fields and images they show.</summary>
	public static string Screen() {
		StringBuilder s = new StringBuilder();
		foreach (GameObject root in Engine.Roots()) Print(root, 0, s);
		return s.ToString();
	}

	static void Print(GameObject o, int depth, StringBuilder s) {
		if (!o.activeSelf) return;
		s.Append(' ', depth * 2).Append(o.name);
		Text text = o.GetComponent<Text>();
		if (text != null) s.Append(": ").Append(text.text).Append(text.color.Equals(Color.black) ? "" : " " + text.color);
		InputField field = o.GetComponent<InputField>();
		if (field != null) s.Append(": [").Append(field.text).Append(field.interactable ? "]" : "] locked");
		Image image = o.GetComponent<Image>();
		if (image != null && image.sprite != null) s.Append(" <").Append(image.sprite.name).Append('>');
		if (image != null && image.fillAmount < 1) s.Append(" fill ").Append(image.fillAmount.ToString("0.00"));
		Scrollbar bar = o.GetComponent<Scrollbar>();
		if (bar != null) s.Append(" at ").Append(bar.value);
		if (o.transform.localPosition.magnitude > 0) s.Append(" at ").Append(o.transform.localPosition);
		if (o.transform.rotation.w != 1) s.Append(" turned ").Append(o.transform.rotation);
		s.AppendLine();
		foreach (Transform child in o.transform) Print(child.gameObject, depth + 1, s);
	}
}
