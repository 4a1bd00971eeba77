using UnityEngine;
using Collections = System.Collections.Generic;
using Linq = System.Linq.Enumerable;
using System;
using System.Linq;
using System.Reflection;

public class JsonField : Attribute {}

public abstract class JsonData<T> where T : new() {
    /// <summary>
    /// Only properties marked [JsonField] are filled, matched by exact name. Missing keys keep the
    /// current value.
    /// </summary>
    public static void ParseJson(System.Collections.IDictionary jsonObj, T obj) {
        var thisType = obj.GetType();
        var props = thisType
            .GetProperties()
            .Where(prop => Attribute.IsDefined(prop, typeof(JsonField)));

        foreach (var prop in props) {
            if (!jsonObj.Contains(prop.Name)) {
                continue;
            }

            // The raw JSON value is assigned as is; a type mismatch makes SetValue throw.
            prop.SetValue(obj, jsonObj[prop.Name], null);
        }
    }
}

public abstract class JsonDataCollection<T> : JsonData<T>
        where T : IndexedData, JsonSerializable, new()
{
    private static Collections::IDictionary<long, T> _collection;

    /// <summary>
    /// Throws if no entry has this id.
    /// </summary>
    public static T Find(long id) {
        return _collection[id];
    }

    /// <summary>
    /// Whether an entry has this id.
    /// </summary>
    public static bool Contains(long id) {
        return _collection.ContainsKey(id);
    }

    public static long Count() {
        return _collection.Count;
    }

    /// <summary>
    /// Fills the given table from a JSON array of rows (a later row with the same key wins) and
    /// makes it the one Find and Count read.
    /// </summary>
    public static void Load(string text, Collections::IDictionary<long, T> collection) {
        foreach (System.Collections.IDictionary json in (System.Collections.IList)MiniJSON.Json.Deserialize(text)) {
            T t = new T();
            t.Parse(json);
            collection[t.GetKey()] = t;
        }
        _collection = collection;
    }
}
