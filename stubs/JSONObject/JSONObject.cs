// Stand-in for the JSONObject library (JSONObject): a JSON tree read with System.Text.Json; GetField
// finds an object's member, list holds an array's (or object's) items, str a string, n a number.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public List<JSONObject> list;
	public string str;
	public float n;

	readonly Dictionary<string, JSONObject> fields;

	/// <summary>Parses <paramref name="text"/>; text that is not JSON gives an empty object.</summary>
	public JSONObject (string text)
	{
		try {
			using (JsonDocument document = JsonDocument.Parse (text ?? string.Empty)) {
				JSONObject root = new JSONObject (document.RootElement);
				list = root.list;
				str = root.str;
				n = root.n;
				fields = root.fields;
			}
		} catch (JsonException) {
		}
	}

	JSONObject (JsonElement element)
	{
		switch (element.ValueKind) {
		case JsonValueKind.Object:
			fields = new Dictionary<string, JSONObject> ();
			list = new List<JSONObject> ();
			foreach (JsonProperty property in element.EnumerateObject ()) {
				JSONObject value = new JSONObject (property.Value);
				fields[property.Name] = value;
				list.Add (value);
			}
			break;
		case JsonValueKind.Array:
			list = new List<JSONObject> ();
			foreach (JsonElement item in element.EnumerateArray ())
				list.Add (new JSONObject (item));
			break;
		case JsonValueKind.String:
			str = element.GetString ();
			break;
		case JsonValueKind.Number:
			n = (float)element.GetDouble ();
			break;
		}
	}

	/// <summary>The member named <paramref name="name"/>, or null when absent or not an object.</summary>
	public JSONObject GetField (string name)
	{
		JSONObject value;
		if (fields != null && fields.TryGetValue (name, out value))
			return value;
		return null;
	}
}
