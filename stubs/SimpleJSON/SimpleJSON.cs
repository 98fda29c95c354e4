// Replacement for the SimpleJSON library (not served by NuGet): the part that TournamentAPI reads,
// handed on to System.Text.Json.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON {

	public static class JSON {
		public static JSONNode Parse(string aJSON) {
			return new JSONNode(JsonDocument.Parse(aJSON).RootElement.Clone());
		}
	}

	/// <summary>A value of the document; a missing one reads as "".</summary>
	public class JSONNode {
		readonly JsonElement element;

		public JSONNode(JsonElement element) { this.element = element; }

		public JSONNode this[string aKey] {
			get {
				JsonElement value;
				return new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out value) ? value : default(JsonElement));
			}
		}

		public JSONNode this[int aIndex] {
			get { return new JSONNode(aIndex >= 0 && aIndex < Count && element.ValueKind == JsonValueKind.Array ? element[aIndex] : default(JsonElement)); }
		}

		/// <summary>A string's text; a number, true, false, an array or an object as written.</summary>
		public string Value {
			get {
				switch (element.ValueKind) {
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Undefined:
					case JsonValueKind.Null: return "";
					default: return element.GetRawText();
				}
			}
		}

		public int Count {
			get {
				switch (element.ValueKind) {
					case JsonValueKind.Array: return element.GetArrayLength();
					case JsonValueKind.Object: return element.EnumerateObject().Count();
					default: return 0;
				}
			}
		}

		public JSONNode AsArray { get { return this; } }

		public float AsFloat {
			get {
				float f;
				float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
				return f;
			}
		}

		public static implicit operator string(JSONNode d) { return d.Value; }
	}
}
