// Stand-in for the outside JSONObject class (global namespace), written from its callers in
// src/ (ArkClientForIGSID, KnockSys, SocialFriend). Parsing and writing go through the MiniJSON
// stand-in. Text that is empty or does not parse gives an object with no fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public string str;
    public float n;
    public bool b;
    readonly Dictionary<string, JSONObject> objectFields = new Dictionary<string, JSONObject>();
    readonly List<JSONObject> items = new List<JSONObject>();

    public JSONObject(Type t)
    {
        type = t;
    }

    public JSONObject(string text)
    {
        object parsed = string.IsNullOrEmpty(text) ? null : MiniJSON.Json.Deserialize(text);
        if (parsed == null) type = Type.OBJECT;
        else Fill(parsed);
    }

    JSONObject(object plain, bool fromPlain)
    {
        Fill(plain);
    }

    void Fill(object plain)
    {
        switch (plain)
        {
            case null: type = Type.NULL; break;
            case string s: type = Type.STRING; str = s; break;
            case bool v: type = Type.BOOL; b = v; break;
            case IDictionary dict:
                type = Type.OBJECT;
                foreach (DictionaryEntry e in dict) objectFields[(string)e.Key] = new JSONObject(e.Value, true);
                break;
            case IList list:
                type = Type.ARRAY;
                foreach (object item in list) items.Add(new JSONObject(item, true));
                break;
            default: type = Type.NUMBER; n = Convert.ToSingle(plain, CultureInfo.InvariantCulture); break;
        }
    }

    public void AddField(string name, string value) { SetField(name, new JSONObject(value, true)); }
    public void AddField(string name, int value) { SetField(name, new JSONObject(value, true)); }
    public void AddField(string name, float value) { SetField(name, new JSONObject(value, true)); }
    public void AddField(string name, JSONObject value) { SetField(name, value); }

    public void SetField(string name, JSONObject value)
    {
        type = Type.OBJECT;
        objectFields[name] = value ?? new JSONObject(Type.NULL);
    }

    public bool HasField(string name)
    {
        return objectFields.ContainsKey(name);
    }

    /// <summary>The field's value, or null when the field is missing.</summary>
    public JSONObject GetField(string name)
    {
        return objectFields.TryGetValue(name, out JSONObject value) ? value : null;
    }

    /// <summary>Compact JSON text of this value.</summary>
    public string print()
    {
        return MiniJSON.Json.Serialize(ToPlain());
    }

    public override string ToString()
    {
        return print();
    }

    object ToPlain()
    {
        switch (type)
        {
            case Type.STRING: return str;
            case Type.NUMBER: return n;
            case Type.BOOL: return b;
            case Type.OBJECT:
                var dict = new Dictionary<string, object>();
                foreach (var e in objectFields) dict[e.Key] = e.Value.ToPlain();
                return dict;
            case Type.ARRAY:
                var list = new List<object>();
                foreach (var item in items) list.Add(item.ToPlain());
                return list;
        }
        return null;
    }
}
