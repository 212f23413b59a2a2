/*
 * Holds a key/value store as a singleton for the life of the instance, where values are stored as
 * object and cast back to T on read. Reading with the wrong T throws InvalidCastException.
 */
using Studio;
using System.Collections.Generic;
using UnityEngine;

public class InMemoryMap : StudioSingleton<InMemoryMap>
{
    private Dictionary<string, object> map = new Dictionary<string, object>();

    public void Initialize()
    {
        map = new Dictionary<string, object>();
    }

    public void Set(string key, object val)
    {
        map[key] = val;
    }

    public T Get<T>(string key)
    {
        if (map.ContainsKey(key))
        {
            T obj = (T)map[key];

            if (obj != null)
            {
                return obj;
            }
        }

        return default(T);
    }

    /// <summary>
    /// Returns val instead of default(T) when the key is missing or holds null; a stored non-null
    /// value wins even if it equals default.
    /// </summary>
    public T Get<T>(string key, T val)
    {
        if (map.ContainsKey(key))
        {
            T obj = (T)map[key];

            if (obj != null)
            {
                return obj;
            }
        }

        return val;
    }
}
