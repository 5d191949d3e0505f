// Stands in for the SimpleJSON plug-in: only the members the game calls, handing the parsing to
// System.Text.Json. Values read as text ("25000" parses as 25000); a missing key or index reads as
// empty text and 0.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
		}
	}

	public class JSONNode
	{
		protected JsonElement element;

		public JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
				{
					return new JSONNode(child);
				}
				return new JSONNode(default(JsonElement));
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				if (element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength())
				{
					return new JSONNode(element[aIndex]);
				}
				return new JSONNode(default(JsonElement));
			}
		}

		public string Value
		{
			get
			{
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Undefined:
					case JsonValueKind.Null: return "";
					default: return element.GetRawText();
				}
			}
		}

		public int AsInt
		{
			get
			{
				int value;
				int.TryParse(Value, out value);
				return value;
			}
		}

		public JSONArray AsArray
		{
			get { return new JSONArray(element); }
		}

		public static implicit operator string(JSONNode d)
		{
			return d.Value;
		}

		public static implicit operator int(JSONNode d)
		{
			return d.AsInt;
		}
	}

	public class JSONArray : JSONNode
	{
		public JSONArray(JsonElement element) : base(element)
		{
		}

		public int Count
		{
			get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
		}
	}
}
