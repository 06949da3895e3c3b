// Stand-in for the JSONObject package: builds and reads real JSON, handing the text on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type;
    public string str;
    public float n;
    public bool b;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();

    public JSONObject(Type t) { type = t; }

    public JSONObject(string json) : this(JsonNode.Parse(json)) { }

    JSONObject(JsonNode node)
    {
        switch (node)
        {
            case null: type = Type.NULL; break;
            case JsonObject o:
                type = Type.OBJECT;
                foreach (var p in o) { keys.Add(p.Key); list.Add(new JSONObject(p.Value)); }
                break;
            case JsonArray a:
                type = Type.ARRAY;
                foreach (JsonNode item in a) list.Add(new JSONObject(item));
                break;
            default:
                JsonValue v = node.AsValue();
                if (v.TryGetValue(out string s)) { type = Type.STRING; str = s; }
                else if (v.TryGetValue(out bool flag)) { type = Type.BOOL; b = flag; }
                else { type = Type.NUMBER; n = v.GetValue<float>(); }
                break;
        }
    }

    public int Count { get { return list.Count; } }

    public JSONObject this[int index] { get { return list[index]; } }

    public JSONObject this[string key]
    {
        get
        {
            int i = keys.IndexOf(key);
            return i >= 0 ? list[i] : null;
        }
    }

    public void Add(JSONObject obj)
    {
        if (type == Type.NULL) type = Type.ARRAY;
        list.Add(obj);
    }

    public void AddField(string name, JSONObject obj)
    {
        if (type == Type.NULL) type = Type.OBJECT;
        keys.Add(name);
        list.Add(obj ?? new JSONObject(Type.NULL));
    }

    public void AddField(string name, string val) { AddField(name, val == null ? null : new JSONObject(Type.STRING) { str = val }); }
    public void AddField(string name, int val) { AddField(name, new JSONObject(Type.NUMBER) { n = val }); }
    public void AddField(string name, float val) { AddField(name, new JSONObject(Type.NUMBER) { n = val }); }
    public void AddField(string name, bool val) { AddField(name, new JSONObject(Type.BOOL) { b = val }); }

    JsonNode ToNode()
    {
        switch (type)
        {
            case Type.STRING: return JsonValue.Create(str);
            case Type.NUMBER: return JsonValue.Create(n);
            case Type.BOOL: return JsonValue.Create(b);
            case Type.ARRAY:
                var a = new JsonArray();
                foreach (JSONObject item in list) a.Add(item.ToNode());
                return a;
            case Type.OBJECT:
                var o = new JsonObject();
                for (int i = 0; i < keys.Count; i++) o[keys[i]] = list[i].ToNode();
                return o;
            default: return null;
        }
    }

    static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

    public override string ToString() { return ToNode()?.ToJsonString(options) ?? "null"; }
}
