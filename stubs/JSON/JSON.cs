// Stand-in for the outside JSON helper class (global namespace) that the game's network layer
// passes around, written from its callers in src/. Parsing and writing go through the MiniJSON
// stand-in. In `fields`, a nested object is a JSON, an array a List<object>, a whole number a
// long and any other number a double. Missing keys read as 0, false, "", null (indexer and
// ToJSON) or an empty array (ToArray).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class JSON
{
    public Dictionary<string, object> fields = new Dictionary<string, object>();

    public object this[string fieldName]
    {
        get { return fields.TryGetValue(fieldName, out object value) ? value : null; }
        set { fields[fieldName] = value; }
    }

    /// <summary>The fields as compact JSON text. Setting it parses the text, which must be a
    /// JSON object; anything else throws FormatException.</summary>
    public string serialized
    {
        get { return MiniJSON.Json.Serialize(ToPlain(this)); }
        set
        {
            if (!(MiniJSON.Json.Deserialize(value) is Dictionary<string, object> parsed))
                throw new FormatException("not a JSON object: " + value);
            fields.Clear();
            foreach (var entry in parsed)
                fields[entry.Key] = FromPlain(entry.Value);
        }
    }

    public override string ToString()
    {
        return serialized;
    }

    public string ToString(string fieldName)
    {
        object value = this[fieldName];
        if (value == null) return string.Empty;
        if (value is string s) return s;
        if (value is JSON || (value is IEnumerable && !(value is string)) || value is IDictionary)
            return MiniJSON.Json.Serialize(ToPlain(value));
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public int ToInt(string fieldName)
    {
        object value = this[fieldName];
        return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    public short ToInt16(string fieldName)
    {
        object value = this[fieldName];
        return value == null ? (short)0 : Convert.ToInt16(value, CultureInfo.InvariantCulture);
    }

    public float ToFloat(string fieldName)
    {
        object value = this[fieldName];
        return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    public double ToDouble(string fieldName)
    {
        object value = this[fieldName];
        return value == null ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }

    public bool ToBoolean(string fieldName)
    {
        object value = this[fieldName];
        if (value == null) return false;
        if (value is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            return d != 0;
        return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }

    /// <summary>The nested object under the key (the same instance when it is a JSON, so changes
    /// to it show in this one; a dictionary that a caller stored is copied), or null when the key
    /// is missing or holds no object.</summary>
    public JSON ToJSON(string fieldName)
    {
        object value = this[fieldName];
        if (value is JSON json) return json;
        if (value is IDictionary dict) return (JSON)FromPlain(dict);
        return null;
    }

    /// <summary>The array under the key with each element converted to T; empty when the key is
    /// missing. A value that is not an array throws InvalidCastException.</summary>
    public T[] ToArray<T>(string fieldName)
    {
        object value = this[fieldName];
        if (value == null) return new T[0];
        if (value is string || !(value is IEnumerable items))
            throw new InvalidCastException(fieldName + " is not an array");
        var result = new List<T>();
        foreach (object item in items)
            result.Add(ConvertItem<T>(item));
        return result.ToArray();
    }

    static T ConvertItem<T>(object item)
    {
        if (item is T same) return same;
        if (item == null) return default(T);
        if (typeof(T) == typeof(JSON) && item is IDictionary) return (T)FromPlain(item);
        if (typeof(T) == typeof(string)) return (T)(object)Convert.ToString(item, CultureInfo.InvariantCulture);
        return (T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture);
    }

    // Parsed (or caller-built) dictionaries become JSON, lists stay lists with converted items.
    static object FromPlain(object value)
    {
        if (value is IDictionary dict)
        {
            var json = new JSON();
            foreach (DictionaryEntry entry in dict)
                json.fields[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = FromPlain(entry.Value);
            return json;
        }
        if (value is List<object> list)
        {
            var items = new List<object>(list.Count);
            foreach (object item in list)
                items.Add(FromPlain(item));
            return items;
        }
        return value;
    }

    // JSON becomes a dictionary and arrays and lists become List<object>, for MiniJSON to write.
    static object ToPlain(object value)
    {
        if (value is JSON json)
        {
            var dict = new Dictionary<string, object>();
            foreach (var entry in json.fields)
                dict[entry.Key] = ToPlain(entry.Value);
            return dict;
        }
        if (value is IDictionary other)
        {
            var dict = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in other)
                dict[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToPlain(entry.Value);
            return dict;
        }
        if (value is IEnumerable items && !(value is string))
        {
            var list = new List<object>();
            foreach (object item in items)
                list.Add(ToPlain(item));
            return list;
        }
        return value;
    }
}
