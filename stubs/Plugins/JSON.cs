// Stands in for the third-party JSON plug-in that the game's scripts call (class JSON with
// JsonDecode and JsonEncode); the parsing and writing are handed to System.Text.Json.
using System.Collections;
using System.Text.Json;

public class JSON
{
	/// <summary>
	/// Gives a Hashtable for an object, an ArrayList for an array, or a string, double, bool or
	/// null; null also when the text is not JSON.
	/// </summary>
	public static object JsonDecode(string json)
	{
		if (json == null)
			return null;
		try {
			using (JsonDocument document = JsonDocument.Parse(json))
				return ToObject(document.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	/// <summary>
	/// Writes Hashtables, ArrayLists, strings, numbers, bools and null as JSON; a null value
	/// gives "null".
	/// </summary>
	public static string JsonEncode(object json)
	{
		return JsonSerializer.Serialize(json);
	}

	private static object ToObject(JsonElement element)
	{
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = ToObject(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
