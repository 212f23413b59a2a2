namespace Studio
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// The game's extension methods on collections, strings, numbers and times.
    /// </summary>
    public static class StudioExtensionMethods
    {
        public static void AddN<T>(this List<T> list, T item, int count)
        {
            for (int i = 0; i < count; i++)
            {
                list.Add(item);
            }
        }

        public static T pickRandom<T>(this IList<T> items)
        {
            return items[UnityEngine.Random.Range(0, items.Count)];
        }

        public static void Shuffle<T>(this IList<T> items)
        {
            for (int i = items.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = items[i];
                items[i] = items[j];
                items[j] = swap;
            }
        }

        public static T ToEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// A level number padded to four digits ("0042"), so levels sort in order as text.
        /// </summary>
        public static string ToLevelString(this int level)
        {
            return level.ToString("D4");
        }

        public static string TruncateMaxLength(this string value, int maxLength)
        {
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// A countdown as h:mm:ss, or mm:ss under an hour; never negative.
        /// </summary>
        public static string ToStudioString(this TimeSpan time)
        {
            if (time < TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
            }
            if (time.TotalHours >= 1)
            {
                return string.Format("{0}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
            }
            return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        }

        public static string ToStudioString<T>(this IEnumerable<T> items)
        {
            if (items == null)
            {
                return "null";
            }
            var text = new StringBuilder("[");
            foreach (T item in items)
            {
                if (text.Length > 1)
                {
                    text.Append(", ");
                }
                text.Append(item);
            }
            return text.Append("]").ToString();
        }

        public static string ToStudioString<TK, TV>(this Dictionary<TK, TV> items)
        {
            if (items == null)
            {
                return "null";
            }
            var text = new StringBuilder("{");
            foreach (KeyValuePair<TK, TV> pair in items)
            {
                if (text.Length > 1)
                {
                    text.Append(", ");
                }
                text.Append(pair.Key).Append(": ").Append(pair.Value);
            }
            return text.Append("}").ToString();
        }

        public static T DeserializeObject<T>(this string json)
        {
            return StudioJsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeObject(this object value)
        {
            return StudioJsonConvert.SerializeObject(value);
        }

        public static string SerializeObjectIgnoreNull(this object value)
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(value);
        }
    }
}
