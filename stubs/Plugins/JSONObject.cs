// JSONObject plug-in stand-in: hands on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement element;
    public readonly string str;

    public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement) { }

    JSONObject(JsonElement element)
    {
        this.element = element;
        str = element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
    }

    public JSONObject GetField(string name)
    {
        JsonElement value;
        return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value) ? new JSONObject(value) : null;
    }
}
