namespace Studio
{
    using System;
    using CodeStage.AntiCheat.ObscuredTypes;
    using Newtonsoft.Json;
    using UnityEngine;

    /// <summary>
    /// JSON over Newtonsoft.Json. The Deserialize and Serialize forms log a failure and give the
    /// default; the *Object forms are Newtonsoft's own. The *Prefs forms read a stored string.
    /// </summary>
    public static class StudioJsonConvert
    {
        public static T Deserialize<T>(string json)
        {
            return Deserialize(json, default(T));
        }

        public static T Deserialize<T>(string json, T defaultValue)
        {
            if (string.IsNullOrEmpty(json))
            {
                return defaultValue;
            }
            try
            {
                T result = JsonConvert.DeserializeObject<T>(json);
                return result == null ? defaultValue : result;
            }
            catch (Exception e)
            {
                StudioLog.Error("Json deserialize failed for " + typeof(T).Name + ": " + e.Message);
                return defaultValue;
            }
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T DeserializeObscuredPrefs<T>(string key)
        {
            return DeserializeObscuredPrefs(key, default(T));
        }

        public static T DeserializeObscuredPrefs<T>(string key, T defaultValue)
        {
            return Deserialize(ObscuredPrefs.GetString(key, string.Empty), defaultValue);
        }

        public static T DeserializePlayerPrefs<T>(string key, T defaultValue)
        {
            return Deserialize(PlayerPrefs.GetString(key, string.Empty), defaultValue);
        }

        public static void PopulateObject(string json, object target)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            try
            {
                JsonConvert.PopulateObject(json, target);
            }
            catch (Exception e)
            {
                StudioLog.Error("Json populate failed for " + target.GetType().Name + ": " + e.Message);
            }
        }

        public static string Serialize(object value)
        {
            return Serialize(value, null);
        }

        public static string Serialize(object value, string defaultValue)
        {
            try
            {
                return JsonConvert.SerializeObject(value);
            }
            catch (Exception e)
            {
                StudioLog.Error("Json serialize failed: " + e.Message);
                return defaultValue;
            }
        }

        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static string SerializeObjectIgnoreNull(object value, Formatting format = Formatting.None, string defaultValue = null)
        {
            try
            {
                return JsonConvert.SerializeObject(value, format, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            catch (Exception e)
            {
                StudioLog.Error("Json serialize failed: " + e.Message);
                return defaultValue;
            }
        }
    }
}
