// Stand-in for the Unity engine's services (Unity itself is not rebuilt here): time, input, logging,
// the application, PlayerPrefs kept in a file, WWW over real HTTP, textures and sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static KeyCode key;

		public static bool multiTouchEnabled { get; set; }

		/// <summary>Presses the key for the next frame.</summary>
		public static void Press(KeyCode pressed) { key = pressed; }

		/// <summary>
		/// GetKey is true only in the one frame after Press, like GetKeyDown; Unity's GetKey stays
		/// true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode k) { return key == k; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		static NetworkReachability? reachability;

		/// <summary>Set when the game asked to quit; the host stops then.</summary>
		public static bool quitRequested;

		/// <summary>
		/// Fixed to false; Unity gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		/// <summary>From the machine's network interfaces, unless set.</summary>
		public static NetworkReachability internetReachability {
			get {
				return reachability ?? (NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
					&& n.NetworkInterfaceType != NetworkInterfaceType.Loopback) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
			}
			set { reachability = value; }
		}

		public static void Quit() { quitRequested = true; }
	}

	public static class SystemInfo {
		/// <summary>
		/// The machine name, not the per-device identifier that Unity returns.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	/// <summary>Kept in the JSON file that the setting PLAYERPREFS names (by default ~/.playerprefs.json).</summary>
	public static class PlayerPrefs {
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json");

		static Dictionary<string, string> Read() {
			return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		static void Write(Action<Dictionary<string, string>> change) {
			Dictionary<string, string> prefs = Read();
			change(prefs);
			File.WriteAllText(path, JsonSerializer.Serialize(prefs));
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }
		public static void DeleteKey(string key) { Write(p => p.Remove(key)); }
		public static void SetString(string key, string value) { Write(p => p[key] = value); }
		public static string GetString(string key, string defaultValue = "") { string v; return Read().TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static int GetInt(string key, int defaultValue = 0) { return int.Parse(GetString(key, defaultValue.ToString())); }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0) { return float.Parse(GetString(key, defaultValue.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture); }
		/// <summary>
		/// Does nothing, since each Set or DeleteKey already rewrites the file; Unity writes to
		/// disk on Save or on quit.
		/// </summary>
		public static void Save() { }
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>A GET of the url, or a POST of the form as application/x-www-form-urlencoded.</summary>
	public class WWW : CustomYieldInstruction {
		static readonly HttpClient client = new HttpClient();
		static int pending;

		volatile bool done;
		byte[] bytes = new byte[0];

		/// <summary>The requests that have not finished yet.</summary>
		public static int inFlight { get { return pending; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) {
			Interlocked.Increment(ref pending);
			Fetch(url, form);
		}

		async void Fetch(string url, WWWForm form) {
			try {
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
			Interlocked.Decrement(ref pending);
		}

		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(bytes); } }
		public override bool keepWaiting { get { return !done; } }
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads the size from a PNG's header.</summary>
		internal Texture2D(byte[] png) {
			if (png.Length >= 24) {
				width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
				height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
			}
		}
	}

	public class Sprite : Object {
		public Texture2D texture;

		/// <summary>
		/// Ignores rect and pivot and takes the texture's name; a Unity sprite keeps both.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture, name = texture.name };
		}
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			Debug.Log("ANALYTICS " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Stand-in for the ad service: an ad is ready unless a test says not, and one shown finishes at once.</summary>
	public static class Advertisement {
		public static bool ready = true;

		public static bool IsReady() { return ready; }

		public static void Show(ShowOptions options) {
			Debug.Log("AD SHOWN");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
