// Stand-in for the JSONObject script (outside code that can't be had here): only the members the
// game calls, the parsing handed to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	private JsonElement mElement;

	/// <summary>The number, for a number value.</summary>
	public float n;
	/// <summary>The text, for a string value.</summary>
	public string str;

	public JSONObject(string _json) : this(JsonDocument.Parse(_json).RootElement) {}

	private JSONObject(JsonElement _element)
	{
		mElement = _element;
		if (_element.ValueKind == JsonValueKind.Number) n = _element.GetSingle();
		if (_element.ValueKind == JsonValueKind.String) str = _element.GetString();
	}

	public bool HasField(string _name)
	{
		JsonElement unused;
		return mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(_name, out unused);
	}

	public JSONObject GetField(string _name)
	{
		JsonElement field;
		return mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(_name, out field) ? new JSONObject(field) : null;
	}
}
